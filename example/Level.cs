/*
 * Builds one playable level entirely in code and returns a Level holding handles to its main
 * objects and scripts. Make is the one path through which each object here is created, named,
 * placed and tagged; Clips, Gui and Marker are small helpers on top of it for sound arrays, GUI
 * textures and canary route points. Build sets Application.loadedLevelName to level1 before making
 * any object. It then builds the player, eyes, hands, camera, state machine, pause menu, sound
 * board, ground, canary with cage and exit in that order, wiring their references as it goes. The
 * trajectory dot and canary icon go through Host.Prefab, so the frame loop skips them and they
 * serve only as templates to copy.
 */
using UnityEngine;

// Unity's part for one level: the objects that the scripts look up by name or tag, set up as the
// level1 scene file would set them. Coaly stands on the ground at the origin; the camera looks at
// him from 10 units back, so the middle of an 800x600 screen is Coaly.
public class Level
{
	public GameObject player, eyes, hands, camera, fsm, pauseGroup, soundBoard, ground, cage, canary, exit;
	public Mouse_Reader controls;
	public FSM state;
	public PauseMenu pause;
	public Texture canaryFull = new Texture();

	/// <summary>
	/// The tag defaults to "Untagged", so only objects given a tag here can be found by tag;
	/// Camera.main, for one, searches the MainCamera tag.
	/// </summary>
	public static GameObject Make(string name, Vector3 position, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		g.tag = tag;
		return g;
	}

	/// <summary>
	/// Each clip lasts 0.5 s. A source playing one therefore reports isPlaying for half a second of
	/// real time unless it loops. A count of 0 gives an empty array.
	/// </summary>
	public static AudioClip[] Clips(int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(0.5f);
		return clips;
	}

	/// <summary>
	/// Returns the GUITexture, not its GameObject, so callers that discard the result can reach the
	/// object only by its name.
	/// </summary>
	static GUITexture Gui(string name)
	{
		return Make(name, Vector3.zero).AddComponent<GUITexture>();
	}

	public static Level Build()
	{
		Level l = new Level();
		Application.loadedLevelName = "level1";

		l.player = Make("The_Player", new Vector3(0, 0.5f, 0), "Player");
		l.player.layer = 8;
		Player_Velocity_Limits body = l.player.AddComponent<Player_Velocity_Limits>();
		body.angleOfGroundThatCanBeJumpedOffOf = 0.5f;
		body.groundedCheckTimeLength = 0.1f;
		body.minMagnitudeToCreateDust = 2;
		body.dust = Make("Dust", Vector3.zero).AddComponent<ParticleSystem>();
		body.landingSound = Clips(2);
		body.leapSound = Clips(2);
		body.preparingToJump = Clips(2);
		l.player.AddComponent<Burnable_Object_Script>();
		l.player.AddComponent<Rigidbody>();
		l.player.AddComponent<SphereCollider>();
		l.player.AddComponent<AudioSource>();
		l.player.AddComponent<Renderer>();
		// Stretcher is a child of the player and StretchMesh a child of Stretcher, so moving the
		// player carries both; the mesh's renderer starts disabled.
		GameObject stretcher = Make("Stretcher", l.player.transform.position);
		stretcher.transform.parent = l.player.transform;
		GameObject stretchMesh = Make("StretchMesh", l.player.transform.position);
		stretchMesh.transform.parent = stretcher.transform;
		stretchMesh.AddComponent<Renderer>().enabled = false;

		// The eyes, hands and FrontEye objects start at the player's position but are not its
		// children.
		l.eyes = Make("The_Player_Eyes_And_Feet", l.player.transform.position);
		l.eyes.AddComponent<MeshFilter>();
		StickEyesToCoal eyeScript = l.eyes.AddComponent<StickEyesToCoal>();
		eyeScript.frontEye = Make("FrontEye", l.player.transform.position, "FrontEye").AddComponent<MeshFilter>();
		// Reflection gives every public Mesh field of StickEyesToCoal a new empty Mesh, so none is
		// left null and no field has to be named here.
		foreach (System.Reflection.FieldInfo f in typeof(StickEyesToCoal).GetFields())
			if (f.FieldType == typeof(Mesh)) f.SetValue(eyeScript, new Mesh());
		eyeScript.minBlinkTime = 2;
		eyeScript.maxBlinkTime = 4;
		eyeScript.blinkLengthTime = 0.1f;
		eyeScript.happyTime = 1;
		l.hands = Make("The_Player_Hands", l.player.transform.position);
		l.hands.AddComponent<Animator>();
		l.hands.AddComponent<HandAnimations>().timeBetweenScratch = 5;

		// The camera is 10 units behind the player at the same height. With an unrotated camera,
		// 60-degree view and 800x600 screen, a click at the right edge (800, 300) gives the
		// direction (0.77, 0, 1), since tan 30° is 0.577 and the aspect is 1.333. That ray reaches
		// x 7.7 at the player's depth.
		l.camera = Make("Main Camera", new Vector3(0, 0.5f, -10), "MainCamera");
		l.camera.AddComponent<Camera>();
		l.controls = l.camera.AddComponent<Mouse_Reader>();
		l.controls.clickRadiusAroundCoal = 1;
		l.controls.maxJumpRadiusAroundCoal = 3;
		l.controls.minimumJumpElseCanceled = 1;
		l.controls.maxBoostPower = 10;
		l.controls.howFarYouCanTouchUnderColayBeforeRoll = 0.5f;
		l.controls.dotsBeforeApex = 5;
		l.controls.dotsAfterApex = 3;
		l.controls.dotSize = 0.2f;
		l.controls.changeInDotSizeAfterApex = 0.9f;
		l.controls.rollSpeedMin = 0.1f;
		l.controls.rollSpeedAcc = 1;
		l.controls.rollSpeedMax = 0.5f;
		l.controls.rollSpeedInAir = 0.05f;
		l.controls.dragWhileGrounded = 2;
		l.controls.pauseButtonSize = new Vector2(0.1f, 0.1f);
		l.controls.panButtonSize = new Vector2(0.1f, 0.1f);
		l.controls.breakBetweenClicks = 0.3f;
		l.controls.stretchTime = 0.3f;
		l.controls.stretchAmount = new Vector2(0.3f, 0.3f);
		l.controls.squashAmount = new Vector2(0.3f, 0.3f);
		l.controls.stretchNormaliser = 10;
		l.controls.stretchReturnSpeed = 0.2f;
		l.controls.squashSpeed = 0.5f;
		// The trajectory dot is a prefab. Its Renderer is added after Prefab, and the disabled
		// state is copied into each instance made from it.
		l.controls.targetDot = Host.Prefab(Make("TrajectoryDot", Vector3.zero));
		l.controls.targetDot.AddComponent<Renderer>().enabled = false;
		Camera_Class view = l.camera.AddComponent<Camera_Class>();
		view.zDisplacer = -10;
		view.zDisplacerExtraRate = 10;
		view.zDisplacerExtraConstant = 0.5f;
		view.scrollSpeed = 1;
		view.cameraShakeTimeLength = 0.5f;
		view.cameraShakeStrength = new Vector3(1, 1, 0);
		view.cameraShakeSpeedInitial = 0.5f;
		view.cameraShakeSpeedDecreaseRate = 0.9f;
		// PanLimit and the final focus marker get no components from Build, so their names are all
		// that identifies them. PanLimit's width of 40 matches the ground's.
		Make("PanLimit", Vector3.zero).transform.localScale = new Vector3(40, 20, 1);
		Make("Camera_Pan_Marker_Final_Focus", Vector3.zero);

		l.fsm = Make("THE_FSM", Vector3.zero, "FSM");
		l.state = l.fsm.AddComponent<FSM>();
		// The canary icon is a prefab too, used as the template for copied GUI icons.
		l.state.blankCanaryGUI = Host.Prefab(Make("CanaryIcon", Vector3.zero)).AddComponent<GUITexture>();
		l.state.canaryEmpty = new Texture();
		// This is the same Texture object as Level.canaryFull, so a reference comparison against
		// l.canaryFull matches the FSM's full icon.
		l.state.canaryFull = l.canaryFull;
		l.state.canarySpacing = 0.05f;
		l.state.canaryHeight = 0.9f;
		l.state.howLongItTakesToDie = 2;
		l.state.forceAddedAtDeath = new Vector3(0, 300, 0);

		l.pause = PauseGroup(false);
		l.pauseGroup = l.pause.gameObject;
		// UI_Pause and UI_Pan are separate from the menu's buttons; their GUITextures are
		// discarded here and found only by name.
		Gui("UI_Pause");
		Gui("UI_Pan");

		l.soundBoard = Make("SoundBoard", Vector3.zero);
		l.soundBoard.AddComponent<AudioSource>().loop = true;
		l.soundBoard.AddComponent<SoundBoard>().normalMusic = Clips(2);

		// Centred at y -0.5 with a scale of 40 x 1, the ground spans x -20 to 20 with its top at y
		// 0. The player at (0, 0.5), the cage at x 5 and the exit at x 10 all lie over it.
		l.ground = Make("Ground", new Vector3(0, -0.5f, 0), "Ground");
		l.ground.transform.localScale = new Vector3(40, 1, 1);
		l.ground.AddComponent<BoxCollider>();

		l.canary = Make("Canary", new Vector3(5, 0.5f, 0), "Canary");
		l.canary.AddComponent<SphereCollider>();
		l.canary.AddComponent<Animator>();
		l.canary.AddComponent<AudioSource>();
		CanaryScript bird = l.canary.AddComponent<CanaryScript>();
		bird.eyes = Make("CanaryEyes", l.canary.transform.position).AddComponent<MeshFilter>();
		bird.happyEyes = new Mesh();
		bird.normalEyes = new Mesh();
		bird.sadEyes = new Mesh();
		bird.happyTweets = Clips(2);
		bird.sadTweets = Clips(2);
		bird.freedTweets = Clips(2);
		bird.speed = 0.1f;
		bird.loopSpeed = 1;
		bird.radiusAroundCoaly = 1;
		bird.timeAroundCoaly = 1;
		bird.sighTime = 3;
		bird.distanceAwayFromCoalyBeforeItsHappyIfNoObject = 2;
		// Each route point is a trigger sphere with CanaryMarkerScript. The start pair sits near
		// the cage, and the end pair goes back towards and above the origin.
		bird.travelMarkersStart = new Transform[] { Marker(new Vector3(5, 3, 0)), Marker(new Vector3(3, 4, 0)) };
		bird.travelMarkersEnd = new Transform[] { Marker(new Vector3(0, 3, 0)), Marker(new Vector3(-5, 8, 0)) };
		// The cage shares the canary's position (5, 0.5). Its door is half a unit to the left at x
		// 4.5, on the side facing the player.
		l.cage = Make("Cage", l.canary.transform.position);
		l.cage.AddComponent<BoxCollider>();
		Cage_script cageScript = l.cage.AddComponent<Cage_script>();
		cageScript.Canary = l.canary;
		cageScript.door = Make("CageDoor", new Vector3(4.5f, 0.5f, 0)).AddComponent<CageDoorScript>();
		cageScript.door.rotationSpeed = 90;
		cageScript.door.maxOpen = 90;

		// The exit is a trigger box at x 10, so along the ground the player reaches the cage at x
		// 5 before it.
		l.exit = Make("Exit", new Vector3(10, 0.5f, 0));
		l.exit.AddComponent<BoxCollider>().isTrigger = true;
		l.exit.AddComponent<Exit_Script>();
		return l;
	}

	// The pause menu of a level, or of the hub. Its rectangles are measured from the middle of the
	// screen: main menu at y 440, restart at 380, resume at 320, SFX at (450, 260), music at (350, 260).
	public static PauseMenu PauseGroup(bool hub)
	{
		PauseMenu pause = Make("Pause_Group", Vector3.zero).AddComponent<PauseMenu>();
		pause.levelSelectScreen = hub;
		pause.mainMenuButton = Gui("MainMenuButton");
		pause.restartButton = Gui("RestartButton");
		pause.resumeButton = Gui("ResumeButton");
		pause.sfxButton = Gui("SfxButton");
		pause.musicButton = Gui("MusicButton");
		// The three long buttons are 200 x 40. With rows 60 apart (440, 380, 320), that leaves 20
		// pixels between them.
		pause.mainMenuButtonSize = pause.restartButtonSize = pause.resumeButtonSize = new Vector2(200, 40);
		pause.sfxButtonSize = pause.musicButtonSize = new Vector2(60, 40);
		// Each sound button's texture is the same object as its On texture, so both buttons begin
		// in the on state.
		pause.musicOnTexture = pause.musicButton.texture = new Texture();
		pause.sfxOnTexture = pause.sfxButton.texture = new Texture();
		pause.musicOffTexture = new Texture();
		pause.sfxOffTexture = new Texture();
		pause.ySpacing = 60;
		pause.xSoundSpacing = 50;
		return pause;
	}

	/// <summary>
	/// A trigger sphere with CanaryMarkerScript; only its Transform is returned, for the canary's
	/// route arrays.
	/// </summary>
	static Transform Marker(Vector3 position)
	{
		GameObject g = Make("CanaryMarker", position);
		g.AddComponent<SphereCollider>().isTrigger = true;
		g.AddComponent<CanaryMarkerScript>();
		return g.transform;
	}
}
