/*
 * Drives level1 through xUnit facts that send contacts, triggers, frames and mouse or touch input,
 * then check Coaly's rigidbody, animator flags, the camera state, saved prefs and loaded levels.
 * LevelTest builds the level and runs two frames in its constructor, after GameTest's constructor
 * has reset the host and seeded Random, so every fact starts from a fresh, settled level. Screen
 * positions assume the 800x600 screen with Coaly at its centre (400, 300), where 100 pixels are
 * about 1.925 units. Facts needing another setup, such as the swipe, opening-pan and empty-cage
 * ones, derive from GameTest and build only what they use.
 */
using UnityEngine;
using Xunit;

// Coaly, the camera, the level and the canaries, in level1 as the example builds it.
// Coaly stands at (0, 0.5) in the middle of the 800x600 screen; a pixel is 0.01925 units there.
public abstract class LevelTest : GameTest
{
	/// <summary>
	/// The level built for this fact; its fields reach the player, ground, cage, camera and other
	/// parts the facts drive.
	/// </summary>
	protected Level level;

	/// <summary>
	/// Setting the platform to Android before Level.Build lets the scripts see a mobile platform
	/// from their first frame; the two frames let them start before any fact sends input.
	/// </summary>
	protected LevelTest(bool mobile = false)
	{
		if (mobile) Application.platform = RuntimePlatform.Android;
		level = Level.Build();
		Host.Frames(2);
	}

	/// <summary>
	/// A landing contact: Coaly enters the ground with an upward normal and a downward relative
	/// velocity of 3, which is what lets him jump in the facts below.
	/// </summary>
	protected void Land() { Host.Collide("Enter", level.player, level.ground, Vector3.up, Vector3.zero, new Vector3(0, -3, 0)); }

	/// <summary>
	/// Press at the start, move to the target, hold one more frame there, then release, so a drag
	/// spans four frames with the last two at the target.
	/// </summary>
	protected static void Drag(float x, float y, float toX, float toY)
	{
		Press(x, y);
		Press(toX, toY);
		Press(toX, toY);
		Release(toX, toY);
	}

	protected Vector3 Velocity { get { return level.player.rigidbody.velocity; } }
	protected Animator Hands { get { return level.hands.GetComponent<Animator>(); } }
}

// Coaly's controls.
public class ControlsTests : LevelTest
{
	[Fact]
	public void ADragFromCoalyShowsTheDotsAndReleaseJumpsWithTheImpulseItSets()
	{
		Land();
		// The press starts on Coaly at the screen centre; the move to (500, 400) is 100 pixels
		// right and up, about 1.925 units each way.
		Press(400, 300);
		Press(500, 400);
		Assert.True(Hands.GetBool("Preparing"));
		// Eight trajectory dots are expected while aiming, counted by name and by whether their
		// renderer is enabled.
		Assert.Equal(8, System.Array.FindAll(Object.FindObjectsOfType(typeof(Renderer)), r => r.name == "TrajectoryDot" && ((Renderer)r).enabled).Length);
		Assert.True(GameObject.Find("The_Player/Stretcher/StretchMesh").renderer.enabled);
		Release(500, 400);
		// The release turns the 100-pixel drag into a jump of about 3.07 across and 6.14 up; the
		// touch and wall facts compare against these same numbers.
		Assert.Equal(3.07f, Velocity.x, 2);
		Assert.Equal(6.14f, Velocity.y, 2);
		Assert.True(Hands.GetBool("Jumping"));
		Assert.True(GameObject.Find("The_Player/Stretcher").transform.localScale.x > 1);
		Assert.True(level.player.GetComponent<Player_Velocity_Limits>().inJump);
	}

	[Fact]
	public void TheJumpIsCappedAtTheMaximumDrag()
	{
		Land();
		// A drag of 300 pixels each way gives only about 3.23 and 6.45, barely above the 100-pixel
		// jump, because the drag length is capped.
		Drag(400, 300, 700, 600);
		Assert.Equal(3.23f, Velocity.x, 2);
		Assert.Equal(6.45f, Velocity.y, 2);
	}

	[Fact]
	public void ADragALittleBelowCoalyJumpsWithNoUpwardPart()
	{
		Land();
		// The target is 10 pixels below the press, so the jump keeps its sideways part but its
		// upward part is zero.
		Drag(400, 300, 500, 290);
		Assert.True(Velocity.x > 0);
		Assert.Equal(0, Velocity.y);
	}

	[Fact]
	public void TooShortADragOrNoGroundCancelsTheJump()
	{
		Land();
		// A 2-pixel drag, about 0.04 units, is too short: no velocity, and the hands get Cancel.
		Drag(400, 300, 402, 302);
		Assert.Equal(Vector3.zero, Velocity);
		Assert.True(Hands.GetBool("Cancel"));

		// Once the ground contact exits, even the full 100-pixel drag gives no jump.
		Host.Collide("Exit", level.player, level.ground, Vector3.up, Vector3.zero, Vector3.zero);
		Drag(400, 300, 500, 400);
		Assert.Equal(Vector3.zero, Velocity);
	}

	[Fact]
	public void HoldingAwayFromCoalyOrDraggingBelowHimRollsHim()
	{
		Land();
		// Holding 300 pixels left of Coaly for two frames rolls him left, and the hands get
		// RollDir -1.
		Press(100, 300);
		Press(100, 300);
		Assert.True(Velocity.x < 0);
		Assert.Equal(-1, Hands.GetInteger("RollDir"));
		Release(100, 300);
		// Velocity is cleared so the next check sees only what the next press does.
		level.player.rigidbody.velocity = Vector3.zero;
		Press(400, 300);
		// This drag ends 200 pixels right of and 100 below the press, so instead of aiming a jump
		// he rolls right with no upward speed, and the eyes flip to a z scale of -1.
		Press(600, 200);
		Press(600, 200);
		Assert.True(Velocity.x > 0 && Velocity.y == 0);
		Assert.Equal(-1, level.eyes.transform.localScale.z);
		Release(600, 200);
		Press(100, 300);
		Press(100, 300);
		Assert.Equal(-1, Hands.GetInteger("RollDir")); // the drag below left no jump aimed
	}

	[Fact]
	public void ThePanButtonTurnsFreePanningOnAndOff()
	{
		Camera_Class view = level.camera.GetComponent<Camera_Class>();
		// (760, 560) is the pan button near the screen's corner; the click stops time at once, but
		// the camera turns to free pan only on the next frame.
		Click(760, 560);
		Assert.Equal(0, Time.timeScale);
		Host.Frame();
		Assert.Equal(Camera_Class.cameraState.freePan, view.currentState);
		Assert.False(level.controls.playerInControl);
		// A second click on the same button returns to following Coaly, hands back control and
		// sets timeScale back to 1.
		Click(760, 560);
		Host.Frame();
		Assert.Equal(Camera_Class.cameraState.followingPlayer, view.currentState);
		Assert.True(level.controls.playerInControl);
		Assert.Equal(1, Time.timeScale);
	}
}

// Coaly's controls on a mobile platform: the same jump from a touch.
public class TouchControlsTests : LevelTest
{
	/// <summary>
	/// Passing true makes LevelTest set an Android platform, so this jump comes from Host.touches.
	/// </summary>
	public TouchControlsTests() : base(true) { }

	[Fact]
	public void ATouchDraggedFromCoalyJumps()
	{
		Land();
		// A touch in phase Began on Coaly, then Moved to the mouse fact's target; the empty array
		// on the last frame ends the touch and releases a jump expected to match the mouse jump.
		Host.touches = new[] { new Touch(new Vector2(400, 300), TouchPhase.Began) };
		Host.Frame();
		Host.touches = new[] { new Touch(new Vector2(500, 400), TouchPhase.Moved) };
		Host.Frames(2);
		Host.touches = new Touch[0];
		Host.Frame();
		Assert.Equal(3.07f, Velocity.x, 2);
		Assert.Equal(6.14f, Velocity.y, 2);
	}
}

// The swipe controls.
public class SwipeControlsTests : GameTest
{
	/// <summary>
	/// Only the swipe reader, on a Main Camera object, with a rigidbody named The_Player and a
	/// SquashParent; no level is built.
	/// </summary>
	Mouse_Reader_Version2 swipe;
	Rigidbody player;

	public SwipeControlsTests()
	{
		player = Make<Rigidbody>("The_Player");
		Make("SquashParent", Vector3.zero);
		swipe = Make<Mouse_Reader_Version2>("Main Camera");
		// Swipes up to 50 pixels nudge, those under 10 are ignored and longer ones boost; a squash
		// lasts 0.2 seconds with a scale of up to 2.
		swipe.maxNudgeDistance = 50;
		swipe.minDistanceNeededToRecogniseASwipe = 10;
		swipe.maxBoostPower = 100;
		swipe.maxPlayerVelocity = 5;
		swipe.boostStrengthY = 80;
		swipe.nudgeStrength = 20;
		swipe.squashTime = 0.2f;
		swipe.squashMax = 2;
		swipe.squashDampener = 0.001f;
		Host.Frame();
	}

	/// <summary>
	/// Swipes from the screen centre over three held frames, halfway and then to the full offset,
	/// and releases there.
	/// </summary>
	void Swipe(float toX, float toY)
	{
		Press(400, 300);
		Press(400 + toX / 2, 300 + toY / 2);
		Press(400 + toX, 300 + toY);
		Release(400 + toX, 300 + toY);
	}

	[Fact]
	public void ALongSwipeBoostsCoalyAlongItAndSquashesHim()
	{
		// Tells the reader Coaly may jump; without this, upward swipes give nothing, as the next
		// fact shows.
		swipe.SendMessage("CanThePlayerJump", true);
		Swipe(100, 100);
		// A (100, 100) swipe has a unit direction of about (0.7071, 0.7071), so x is maxBoostPower
		// 100 times 0.02 times 0.7071, and y uses boostStrengthY 80 in place of 100.
		Assert.Equal(100 * 0.02f * 0.7071f, player.velocity.x, 3);
		Assert.Equal(80 * 0.02f * 0.7071f, player.velocity.y, 3);
		// During the boost Coaly is parented to SquashParent, which is scaled past 1 on the next
		// frame; twelve frames later he is unparented.
		Assert.Equal("SquashParent", player.transform.parent.name);
		Host.Frame();
		Assert.True(player.transform.parent.localScale.x > 1);
		Host.Frames(12);
		Assert.Null(player.transform.parent);
	}

	[Fact]
	public void NoBoostBackwardsOrUpwardsOffTheGround()
	{
		// With no jump allowed and canGoBack off, a swipe back and up gives no velocity at all.
		Swipe(-100, 100);
		Assert.Equal(Vector3.zero, player.velocity);
		// With canGoBack on, the same swipe moves him back, but the upward part stays zero since
		// he still may not jump.
		swipe.canGoBack = true;
		Swipe(-100, 100);
		Assert.True(player.velocity.x < 0 && player.velocity.y == 0);
	}

	[Fact]
	public void AShortSwipeNudges()
	{
		swipe.SendMessage("CanThePlayerJump", true);
		// 30 pixels lies between the 10-pixel minimum and the 50-pixel nudge limit, so it is a
		// nudge of nudgeStrength 20 times 0.02, with no squash parent.
		Swipe(30, 0);
		Assert.Equal(20 * 0.02f, player.velocity.x, 3);
		Assert.Null(player.transform.parent);
		player.velocity = Vector3.zero;
		// A straight-down nudge gives -80 times 0.02 on y, boostStrengthY again, and nothing of
		// the earlier sideways nudge.
		Swipe(0, -30);
		Assert.Equal(0, player.velocity.x, 3); // nothing of the last swipe's direction
		Assert.Equal(-80 * 0.02f, player.velocity.y, 3);
	}
}

// The camera.
public class CameraTests : LevelTest
{
	Transform View { get { return level.camera.transform; } }

	[Fact]
	public void FollowsCoalyFurtherBackTheFasterHeGoes()
	{
		// With Coaly still, the camera sits on his x and y at z -10.
		level.player.transform.position = new Vector3(5, 2, 0);
		Host.Frame();
		Assert.Equal(new Vector3(5, 2, -10), View.position);
		// At 4 units a second for 100 frames the camera pulls back to about z -12.
		level.player.rigidbody.velocity = new Vector3(4, 0, 0);
		Host.Frames(100);
		Assert.Equal(-12, View.position.z, 1);
	}

	[Fact]
	public void ShakesOnABlastThenSettles()
	{
		// Shake holds the camera in the shaking state with its view turned; 30 frames later it
		// follows again with an identity rotation.
		level.camera.SendMessage("Shake");
		Host.Frames(5);
		Assert.Equal(Camera_Class.cameraState.shaking, level.camera.GetComponent<Camera_Class>().currentState);
		Assert.NotEqual(Vector3.forward, View.rotation * Vector3.forward);
		Host.Frames(30);
		Assert.Equal(Camera_Class.cameraState.followingPlayer, level.camera.GetComponent<Camera_Class>().currentState);
		Assert.Equal(Vector3.forward, View.rotation * Vector3.forward);
		Assert.Equal(Quaternion.identity, View.rotation); // not an all-zero rotation
	}

	[Fact]
	public void FreePanningDragsTheViewInsideThePanLimit()
	{
		// The pan button is clicked and one frame turns free pan on before the drag starts.
		Click(760, 560);
		Host.Frame();
		Press(400, 300);
		Vector3 start = View.position;
		// Dragging 100 pixels left moves the view 100 times 0.01925, or 1.925 units, right.
		Press(300, 300);
		Assert.Equal(start.x + 1.925f, View.position.x, 2);
		// Dragging 900 pixels further left leaves the view where it was, so the first drag already
		// reached the pan limit.
		Press(-600, 300);
		Assert.Equal(start.x + 1.925f, View.position.x, 2);
	}
}

// The opening pan, with its marks set before the level starts.
public class OpeningPanTests : GameTest
{
	[Fact]
	public void TheOpeningPanVisitsTheMarksInOrderThenHandsControlBack()
	{
		GameObject[] marks = new GameObject[2];
		// The marks are made from 1 down to 0, so creation order is the reverse of their order
		// values.
		for (int i = 1; i >= 0; i--)
		{
			// Mark i sits at x 10 i + 5, y 5, z -10, with a focus point straight ahead at z 0;
			// each allows 0.5 seconds to arrive and 0.2 to stay.
			marks[i] = Make("Mark" + i, new Vector3(10 * i + 5, 5, -10), "CameraMark");
			marks[i].AddComponent<BoxCollider>().isTrigger = true;
			Camera_Mark_Script mark = marks[i].AddComponent<Camera_Mark_Script>();
			mark.order = i;
			mark.focusPoint = Make("Focus" + i, new Vector3(10 * i + 5, 5, 0));
			mark.timeToGetHere = 0.5f;
			mark.timeToStayHere = 0.2f;
		}
		Level level = Level.Build();
		// The camera needs a trigger collider of its own for the mark triggers sent to it.
		level.camera.AddComponent<BoxCollider>().isTrigger = true;
		Camera_Class view = level.camera.GetComponent<Camera_Class>();
		// The startPan state with Coaly as startLookingHere runs the opening pan, during which
		// Coaly has no control.
		view.currentState = Camera_Class.cameraState.startPan;
		view.startLookingHere = level.player;
		Host.Frames(40);
		// After 40 frames the camera rests at mark 0, the lowest order value, though it was made
		// second.
		Assert.Equal(new Vector3(5, 5, -10), level.camera.transform.position);
		Assert.False(level.controls.playerInControl);
		Host.Trigger("Enter", marks[0], level.camera);
		Host.Frames(40);
		Assert.Equal(new Vector3(0, 0.5f, -10), level.camera.transform.position);
		// Entering mark 1 ends the pan: the mark is destroyed, control returns and the camera
		// follows Coaly.
		Host.Trigger("Enter", marks[1], level.camera);
		Host.Frame();
		Assert.True(marks[1] == null);
		Assert.True(level.controls.playerInControl);
		Assert.Equal(Camera_Class.cameraState.followingPlayer, view.currentState);
	}
}

// Coaly's body.
public class BodyTests : LevelTest
{
	/// <summary>
	/// True while Coaly's audio source plays any clip of the given set.
	/// </summary>
	bool PlayingOneOf(AudioClip[] clips) { return level.player.audio.isPlaying && System.Array.IndexOf(clips, level.player.audio.clip) >= 0; }

	[Fact]
	public void GroundLetsHimJumpLeavingItStopsThatAndHeLandsHumsAndLeapsWithSounds()
	{
		Player_Velocity_Limits body = level.player.GetComponent<Player_Velocity_Limits>();
		Land();
		// On the ground his drag is 2; leaving the ground sets it to 0.
		Assert.Equal(2, level.player.rigidbody.drag);
		Assert.True(PlayingOneOf(body.landingSound));
		Host.Collide("Exit", level.player, level.ground, Vector3.up, Vector3.zero, Vector3.zero);
		Assert.Equal(0, level.player.rigidbody.drag);
		Land();
		Host.Frames(30);
		// Pressing on Coaly plays one of the preparingToJump clips, and the release one of the
		// leapSound clips.
		Press(400, 300);
		Assert.True(PlayingOneOf(body.preparingToJump));
		Press(500, 400);
		Release(500, 400);
		Assert.True(PlayingOneOf(body.leapSound));
	}

	[Fact]
	public void AMoveThroughAWallIsUndone()
	{
		// The wall at x 2 lies between Coaly's 0 and the move to 4, so the frame after the move
		// puts him back at (0, 0.5).
		Level.Make("Wall", new Vector3(2, 0.5f, 0)).AddComponent<BoxCollider>();
		Host.Frame();
		level.player.transform.position = new Vector3(4, 0.5f, 0);
		Host.Frame();
		Assert.Equal(new Vector3(0, 0.5f, 0), level.player.transform.position);
		// A move to -1 crosses no wall and stands.
		level.player.transform.position = new Vector3(-1, 0.5f, 0);
		Host.Frame();
		Assert.Equal(new Vector3(-1, 0.5f, 0), level.player.transform.position);
		// Killed and put back at the start by the level's reset, he is checked again.
		level.player.SendMessage("TimeToDie");
		level.state.currentState = FSM.gameState.reset;
		Host.Frame();
		level.player.transform.position = new Vector3(4, 0.5f, 0);
		Host.Frame();
		Assert.Equal(new Vector3(0, 0.5f, 0), level.player.transform.position);
	}

	[Fact]
	public void AJumpIntoAWallSlidesHimUpAndOver()
	{
		// The wall at x 1 is tagged Ground, as a wall tile would be.
		GameObject wall = Level.Make("Wall", new Vector3(1, 0.5f, 0), "Ground");
		wall.AddComponent<BoxCollider>();
		Land();
		Drag(400, 300, 500, 400);
		Host.Collide("Exit", level.player, level.ground, Vector3.up, Vector3.zero, Vector3.zero);
		// Hitting its side with normal (-1, 0, 0) mid-jump stops him sideways and sends him up
		// faster than 6.
		Host.Collide("Enter", level.player, wall, new Vector3(-1, 0, 0), new Vector3(0.5f, 0.5f, 0), Velocity);
		Assert.Equal(0, Velocity.x);
		Assert.True(Velocity.y > 6);
		level.player.transform.position += new Vector3(0, 0.5f, 0); // level with the top of the wall
		Host.Collide("Exit", level.player, wall, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.Equal(0, Velocity.x); // the boost waits till he is above the wall
		Host.Frame();
		// On the frame after he clears the wall, his sideways speed returns to the jump's 3.07.
		Assert.Equal(3.07f, Velocity.x, 2);
		Host.Frames(10);
		Assert.Equal(3.07f, Velocity.x, 2); // once
	}

	[Fact]
	public void TheEyesFollowBlinkSquintWhileAimingAndLookHappy()
	{
		StickEyesToCoal eyes = level.eyes.GetComponent<StickEyesToCoal>();
		level.player.transform.position = new Vector3(-2, 0.5f, 0);
		bool blinked = false;
		// Over 250 frames the eyes, which stay on Coaly at (-2, 0.5), close at least once.
		for (int i = 0; i < 250; i++) { Host.Frame(); blinked |= eyes.frontEye.mesh == eyes.closedEyeFront; }
		Assert.True(blinked);
		Assert.Equal(level.player.transform.position, level.eyes.transform.position);
		Land();
		Press(400, 300);
		Press(500, 400);
		// While aiming the eyes squint; after the release they are normal, and GetHappy makes them
		// happy.
		Assert.Same(eyes.squintEyeFront, eyes.frontEye.mesh);
		Release(500, 400);
		Assert.Same(eyes.normalEyeFront, eyes.frontEye.mesh);
		level.player.SendMessage("GetHappy");
		Assert.Same(eyes.happyEyeFront, eyes.frontEye.mesh);
	}

	[Fact]
	public void TheHandsPushBarrelsAndScratch()
	{
		GameObject barrel = Level.Make("Barrel", new Vector3(1, 0.5f, 0), "MetalBarrel");
		// A contact with a MetalBarrel sets TouchingBarrel on the hands, and its exit clears it.
		Host.Collide("Enter", level.player, barrel, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.True(Hands.GetBool("TouchingBarrel"));
		Host.Collide("Exit", level.player, barrel, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.False(Hands.GetBool("TouchingBarrel"));
		bool scratched = false;
		// Left alone for 260 frames, the hands raise ScratchTime at least once.
		for (int i = 0; i < 260; i++) { Host.Frame(); scratched |= Hands.GetBool("ScratchTime"); }
		Assert.True(scratched);
	}
}

// The level state.
public class LevelStateTests : GameTest
{
	[Fact]
	public void TheExitSavesTheFreedCanariesAndTotalsThenLoadsTheWinScreen()
	{
		Level level = Level.Build();
		Host.Frames(2);
		// level1 has one canary, so one empty canary icon shows at the start.
		Assert.Single(Object.FindObjectsOfType(typeof(GUITexture)), g => ((GUITexture)g).texture == level.state.canaryEmpty);
		Host.Collide("Enter", level.player, level.cage, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.Single(Object.FindObjectsOfType(typeof(GUITexture)), g => ((GUITexture)g).texture == level.canaryFull);
		Host.Trigger("Enter", level.player, level.exit);
		Host.Frame();
		// The exit saves canary 0 of level1, the level name, the level's count and the running
		// total, and loads WinScreen after one frame.
		Assert.Equal(1, PlayerPrefs.GetInt("level1Canary0"));
		Assert.Equal("level1", PlayerPrefs.GetString("LastLevelPlayed"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCanariesLastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCanariesSaved"));
		Assert.Equal("WinScreen", LastLoad);
	}

	[Fact]
	public void CanariesSavedBeforeAreRemovedShownAndCountedOnce()
	{
		// Canary 0 of level1 and a total of 1 are saved before the level is built.
		PlayerPrefs.SetInt("level1Canary0", 1);
		PlayerPrefs.SetInt("TotalCanariesSaved", 1);
		Level level = Level.Build();
		Host.Frames(2);
		// The saved canary is removed at start and its icon shows full.
		Assert.True(level.canary == null);
		Assert.Single(Object.FindObjectsOfType(typeof(GUITexture)), g => ((GUITexture)g).texture == level.canaryFull);
		Host.Trigger("Enter", level.player, level.exit);
		// Leaving by the exit does not add that canary to the total a second time.
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCanariesSaved"));
	}

	[Fact]
	public void SpikesKillCoalyWhoIsThrownAndTheLevelReloadsAfterTheDelay()
	{
		Level level = Level.Build();
		// The Spikes object is the first side of the contact, with Coaly as the other.
		Level.Make("Spikes", new Vector3(1, 0, 0)).AddComponent<Spike_Script>();
		Host.Frames(2);
		Host.Collide("Enter", GameObject.Find("Spikes"), level.player, Vector3.up, Vector3.zero, Vector3.zero);
		// Coaly dies: the level state is dead, he is thrown upward and loses control.
		Assert.Equal(FSM.gameState.dead, level.state.currentState);
		Assert.True(level.player.rigidbody.velocity.y > 0);
		Assert.False(level.controls.playerInControl);
		// The reload of level1 comes between 95 and 105 frames after the death.
		Host.Frames(95);
		Assert.Null(LastLoad);
		Host.Frames(10);
		Assert.Equal("level1", LastLoad);
	}
}

// The canary rescue.
public class CanaryRescueTests : LevelTest
{
	[Fact]
	public void BumpingTheCageFreesTheCanaryWhichFliesAlongItsMarkersRoundCoalyAndOff()
	{
		CanaryScript bird = level.canary.GetComponent<CanaryScript>();
		// The second start marker gets PutMarkNearCamera with an offset of (0, 2, 5) from the
		// camera.
		bird.travelMarkersStart[1].gameObject.AddComponent<PutMarkNearCamera>().posFromCam = new Vector3(0, 2, 5);
		bird.travelMarkersStart[1].collider.enabled = false; // on only once the canary heads there
		Host.Frame();
		Host.Collide("Enter", level.player, level.cage, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.True(level.canary.GetComponent<Animator>().GetBool("Freed"));
		// Freeing the canary places that marker at the camera plus the offset, gives the canary
		// happy eyes and makes Coaly's eyes happy too.
		Assert.Equal(level.camera.transform.position + new Vector3(0, 2, 5), bird.travelMarkersStart[1].position);
		Assert.Same(bird.happyEyes, bird.eyes.mesh);
		Assert.Same(level.eyes.GetComponent<StickEyesToCoal>().happyEyeFront, level.eyes.GetComponent<StickEyesToCoal>().frontEye.mesh);
		Host.Frames(60);
		// 60 frames on, the cage door faces +x, open, and the canary has flown above y 2.
		Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("CageDoor").transform.rotation * Vector3.forward);
		Assert.True(level.canary.transform.position.y > 2);
		// Each marker the canary reaches sends it on: start marker 0, then start marker 1, whose
		// collider is turned on as it heads there.
		Host.Trigger("Enter", bird.travelMarkersStart[0].gameObject, level.canary);
		Assert.True(bird.travelMarkersStart[1].collider.enabled); // on to the last start marker
		Host.Trigger("Enter", bird.travelMarkersStart[1].gameObject, level.canary);
		// After 55 frames, end marker 0 leaves the canary in place; end marker 1 removes it one
		// frame later.
		Host.Frames(55);
		Host.Trigger("Enter", bird.travelMarkersEnd[0].gameObject, level.canary);
		Host.Frame();
		Assert.True(level.canary != null);
		Host.Trigger("Enter", bird.travelMarkersEnd[1].gameObject, level.canary);
		Host.Frame();
		Assert.True(level.canary == null);
	}

	[Fact]
	public void TheCanaryIsSadUntilCoalyComesNearAndTweetsToSuit()
	{
		CanaryScript bird = level.canary.GetComponent<CanaryScript>();
		Assert.False(level.canary.GetComponent<Animator>().GetBool("Happy"));
		Assert.Same(bird.sadEyes, bird.eyes.mesh);
		Assert.Contains(level.canary.audio.clip, bird.sadTweets);
		// Moving Coaly to x 4, near the cage, makes the canary happy within 30 frames, with normal
		// eyes and happy tweets.
		level.player.transform.position = new Vector3(4, 0.5f, 0);
		Host.Frames(30);
		Assert.True(level.canary.GetComponent<Animator>().GetBool("Happy"));
		Assert.Same(bird.normalEyes, bird.eyes.mesh);
		Assert.Contains(level.canary.audio.clip, bird.happyTweets);
	}
}

// The cage of a canary saved before.
public class EmptyCageTests : GameTest
{
	[Fact]
	public void TheCageDoorIsAlreadyOpenWhenItsCanaryIsGone()
	{
		// The canary was saved before, so one bump and one frame find the door already facing +x.
		PlayerPrefs.SetInt("level1Canary0", 1);
		Level level = Level.Build();
		Host.Frames(2);
		Host.Collide("Enter", level.player, level.cage, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Host.Frame();
		Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("CageDoor").transform.rotation * Vector3.forward);
	}
}
