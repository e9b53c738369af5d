/*
 * Checks the level-select hub and the pause menu, in both a level and the hub. HubTests lays out
 * ten doors, door i needing 2 i saved canaries, and saves two of level1's canaries first, so door
 * 1 opens and door 2 stays closed; clicks pick a door by its screen x. PauseMenuTests builds
 * level1 and opens the pause menu with a click at (40, 560) before pressing its buttons, which the
 * facts reach by screen position. The hub's pause clicks each run in a fresh LevelSelect scene.
 */
using UnityEngine;
using Xunit;

// The level-select hub. Ten doors stand on the hub 10 units in front of the camera,
// three apart, so door i is seen at about x = 400 + 156 i on an 800x600 screen.
public class HubTests : GameTest
{
	HubController hub;
	PauseMenu pause;

	/// <summary>
	/// Two of level1's canaries are saved before the hub starts; this decides which doors open and
	/// which canaries stay.
	/// </summary>
	public HubTests() : base("LevelSelect")
	{
		PlayerPrefs.SetInt("level1Canary0", 1);
		PlayerPrefs.SetInt("level1Canary1", 1);
		MainCamera(Vector3.zero);
		// The hub stands 20 units in front of the camera at the origin, behind its doors at z 10.
		hub = Make<HubController>("HUBPlayer", new Vector3(0, 0, 20));
		hub.gameObject.AddComponent<AudioSource>();
		hub.theCamera = Camera.main.transform;
		hub.levelNames = new string[10];
		hub.canariesInEachLevel = new int[10];
		hub.howManyToCollectForEachDoor = new int[10];
		hub.openDoorMeshes = new GameObject[10];
		hub.closedDoorMeshes = new GameObject[10];
		hub.moveTargets = new Transform[10];
		for (int i = 0; i < 10; i++)
		{
			hub.levelNames[i] = "level" + (i + 1);
			hub.canariesInEachLevel[i] = 3;
			// Door i opens at 2 i saved canaries, so door 1 needs two and door 2 needs four.
			hub.howManyToCollectForEachDoor[i] = 2 * i;
			hub.openDoorMeshes[i] = Make("OpenDoor" + i, new Vector3(3 * i, 0, 10));
			hub.openDoorMeshes[i].AddComponent<Renderer>();
			hub.openDoorMeshes[i].AddComponent<BoxCollider>();
			hub.closedDoorMeshes[i] = Make("ClosedDoor" + i, new Vector3(3 * i, 0, 10));
			hub.closedDoorMeshes[i].AddComponent<Renderer>();
			// Both meshes of each door are children of the hub, so turning the hub moves them.
			hub.openDoorMeshes[i].transform.parent = hub.closedDoorMeshes[i].transform.parent = hub.transform;
			hub.moveTargets[i] = Make("Target" + i, new Vector3(3 * i, 0, 8)).transform;
		}
		// canaries0 holds level1's three canaries and canaries1 level2's two; those not yet saved
		// are removed.
		hub.canaries0 = Canaries(3);
		hub.canaries1 = Canaries(2);
		hub.rotateSpeed = 1;
		hub.slowRotDownSpeed = 0.5f;
		hub.maxSpeedSelectingWorksAt = 1;
		hub.radiusOfArea = 100;
		hub.moveSpeed = 1;
		hub.blackout = Make<GUITexture>("Blackout");
		// The blackout starts fully clear.
		hub.blackout.color = new Color(0, 0, 0, 0);
		hub.blackoutSpeed = 2;
		hub.pauseButton = Make<GUITexture>("PauseButton");
		hub.pauseButtonSize = new Vector2(0.1f, 0.1f);
		pause = Level.PauseGroup(true);
		hub.pauseGroup = pause.gameObject;
		// One frame lets the hub start and set doors and canaries before any fact runs.
		Host.Frame();
	}

	static GameObject[] Canaries(int count)
	{
		GameObject[] canaries = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			canaries[i] = Make("HubCanary", Vector3.zero);
			LevelSelectCanaryScript canary = canaries[i].AddComponent<LevelSelectCanaryScript>();
			canary.animator = canaries[i].AddComponent<Animator>();
			canary.minTimeBetweenWave = 1;
			canary.maxTimeBetweenWave = 2;
		}
		return canaries;
	}

	[Fact]
	public void PressAndReleaseOnAnOpenDoorFliesTheCameraThereAndLoadsItsLevel()
	{
		// x 556 is 400 + 156, door 1, which is open; its level, levelNames[1] or level2, loads
		// once the camera's flight has run 30 frames.
		Click(556, 300);
		Host.Frames(10);
		Assert.True(hub.theCamera.position.z > 0.5f && hub.theCamera.position.x > 0.5f);
		Assert.Null(LastLoad);
		Host.Frames(20);
		Assert.Equal("level2", LastLoad);
	}

	[Fact]
	public void DoorsOpenByTheCanariesSavedAndUnsavedCanariesAreRemoved()
	{
		// Door 1 shows open and door 2 closed; of level1's three canaries the third is gone, and
		// level2's first is gone.
		Assert.True(hub.openDoorMeshes[1].renderer.enabled);
		Assert.False(hub.closedDoorMeshes[1].renderer.enabled);
		Assert.False(hub.openDoorMeshes[2].renderer.enabled);
		Assert.True(hub.closedDoorMeshes[2].renderer.enabled);
		Assert.True(hub.canaries0[1] != null);
		Assert.True(hub.canaries0[2] == null);
		Assert.True(hub.canaries1[0] == null);
	}

	[Fact]
	public void AReleaseOnAClosedDoorLoadsNothing()
	{
		// x 712 is 400 + 312, door 2, which is closed, so nothing loads.
		Click(712, 300);
		Host.Frames(40);
		Assert.Null(LastLoad);
	}

	[Fact]
	public void DraggingTurnsTheHubAndItsDoors()
	{
		Vector3 door = hub.openDoorMeshes[0].transform.position;
		// A 50-pixel drag left turns the hub enough to move door 0 more than 0.1 units.
		Press(300, 300);
		Press(250, 300);
		Release(250, 300);
		Assert.True(Vector3.Distance(door, hub.openDoorMeshes[0].transform.position) > 0.1f);
	}

	[Fact]
	public void ThePauseButtonPausesAndResumeGoesOn()
	{
		// (40, 560) is the pause button and (400, 320) is Resume.
		Click(40, 560);
		Assert.Equal(0, Time.timeScale);
		Assert.True(pause.buttonsEnabled);
		Click(400, 320);
		Assert.Equal(1, Time.timeScale);
		Assert.False(pause.buttonsEnabled);
	}

	[Fact]
	public void CanariesWaveAtRandomTimes()
	{
		int waves = 0;
		for (int i = 0; i < 200; i++)
		{
			Host.Frame();
			if (hub.canaries0[0].GetComponent<Animator>().GetBool("Wave")) waves++;
		}
		// The seed of 7 set by GameTest makes the count repeatable; with 1 to 2 seconds between
		// waves the flag is expected on for 2 to 5 of the 200 frames.
		Assert.InRange(waves, 2, 5);
	}
}

// The pause menu, in level1 as the example builds it, and in the hub.
public class PauseMenuTests : GameTest
{
	Level level;

	/// <summary>
	/// No level is passed, so GameTest resets to level1.
	/// </summary>
	public PauseMenuTests() { }

	void Play()
	{
		level = Level.Build();
		Host.Frames(2);
		Click(40, 560);
	}

	[Fact]
	public void MainMenuLoadsTheHubAndSetsTimeGoing()
	{
		Play();
		Assert.Equal(0, Time.timeScale);
		// Below Resume, the buttons at x 400 lie at y 380 for Restart and 440 for Main Menu.
		Click(400, 440);
		Assert.Equal("LevelSelect", LastLoad);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartKillsCoalyAndTheLevelRestartsAfterTheDeath()
	{
		Play();
		// Restart kills Coaly, closes the menu and restores time; level1 reloads 90 to 110 frames
		// later.
		Click(400, 380);
		Assert.Equal(FSM.gameState.dead, level.state.currentState);
		Assert.Equal(1, Time.timeScale);
		Assert.False(level.pause.buttonsEnabled);
		Host.Frames(90);
		Assert.Null(LastLoad);
		Host.Frames(20);
		Assert.Equal("level1", LastLoad);
	}

	[Fact]
	public void TheSfxButtonMutesEverySoundButTheMusicAndSavesIt()
	{
		Play();
		// (450, 260) is the effects toggle and (350, 260) the music toggle; each click flips it
		// and saves 0 or 1.
		Click(450, 260);
		Assert.True(level.player.audio.mute);
		Assert.True(level.canary.audio.mute);
		Assert.False(level.soundBoard.audio.mute);
		Assert.Equal(0, PlayerPrefs.GetInt("SFXOn"));
		Click(450, 260);
		Assert.False(level.player.audio.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("SFXOn"));
	}

	[Fact]
	public void TheMusicButtonMutesTheSoundBoardAndSavesIt()
	{
		Play();
		Click(350, 260);
		Assert.True(level.soundBoard.GetComponent<SoundBoard>().muted);
		Assert.False(level.soundBoard.audio.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
		Click(350, 260);
		Assert.True(level.soundBoard.audio.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
	}

	[Fact]
	public void SavedSoundSettingsAreRestoredAndNewDropsStartMuted()
	{
		// With both saved as off, the level starts muted and silent; turning music back on leaves
		// effects off, so a water drop made later starts muted.
		PlayerPrefs.SetInt("SFXOn", 0);
		PlayerPrefs.SetInt("MusicOn", 0);
		Play();
		Assert.True(level.player.audio.mute);
		Assert.False(level.soundBoard.audio.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
		Click(350, 260);
		Assert.True(level.soundBoard.audio.isPlaying);
		GameObject drop = Level.Make("Drop", new Vector3(0, 5, 0));
		drop.AddComponent<AudioSource>();
		drop.AddComponent<Rigidbody>();
		drop.AddComponent<Water_Drop_Script>();
		Host.Frame();
		Assert.True(drop.audio.mute);
	}

	[Fact]
	public void FromTheHubMainMenuLoadsTheTitleAndRestartTheDeleteSavesScreen()
	{
		// In the hub the same buttons load the delete-saves scene for Restart and NewMenu for Main
		// Menu.
		Assert.Equal("PlayThisToDeleteAllSaves", ClickInHubPause(380));
		Assert.Equal("NewMenu", ClickInHubPause(440));
	}

	static string ClickInHubPause(float y)
	{
		// Each call starts a fresh LevelSelect scene with only a pause group, opened by its Enable
		// message rather than the pause button.
		Host.Reset("LevelSelect");
		PauseMenu pause = Level.PauseGroup(true);
		Host.Frame();
		pause.SendMessage("Enable");
		Click(400, y);
		return LastLoad;
	}
}
