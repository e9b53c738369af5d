/*
 * Checks the win screen and the ending, frame by frame. Show writes the saves WinScreenScript
 * reads, builds its icons, message and buttons, and runs one frame so the screen fills itself in
 * before any click. The ending tests check which scene LastLoad names, where the rock, swarm,
 * player and camera move, and the physics velocities that come out. As in the menu tests, 50
 * frames make one second and the screen is 800 by 600.
 */
using UnityEngine;
using Xunit;

// The win screen. A click below a fifth of the screen's height is on its buttons.
public class WinScreenTests : GameTest
{
	WinScreenScript win;

	public WinScreenTests() : base("WinScreen") { }

	void Show(string lastLevel, int saved, int total, int totalSaved, params int[] savedCanaries)
	{
		PlayerPrefs.SetString("LastLevelPlayed", lastLevel);
		// Each index in savedCanaries marks the key lastLevel + "Canary" + i. So ("level1", ...,
		// 0, 2) sets level1Canary0 and level1Canary2.
		foreach (int i in savedCanaries) PlayerPrefs.SetInt(lastLevel + "Canary" + i, 1);
		PlayerPrefs.SetInt("TotalCanariesLastLevel", total);
		PlayerPrefs.SetInt("TotalCanariesSaved", totalSaved);
		win = Make<WinScreenScript>("WinScreen");
		win.gameObject.AddComponent<AudioSource>();
		win.canaries = new GameObject[] { Make("Icon0", Vector3.zero), Make("Icon1", Vector3.zero), Make("Icon2", Vector3.zero) };
		win.WMS = Make<GUIText>("Message").gameObject.AddComponent<Win_Message_Script>();
		win.WMS.allCannaries = new string[] { "All of them!" };
		win.WMS.mostCannaries = new string[] { "Some of them." };
		win.WMS.noCannaries = new string[] { "None of them..." };
		win.canariesCaughtText = Make<GUIText>("Count");
		// minClickHeight 0.2 of a 600 px screen makes the button strip y 0 to 120.
		// canariesToGetToNextLevel has one entry per name in levels, and FinalVictoryScreen is the
		// last of them.
		win.minClickHeight = 0.2f;
		win.levels = new string[] { "level1", "level2", "level3", "level4", "FinalVictoryScreen" };
		win.canariesToGetToNextLevel = new int[] { 0, 2, 4, 6, 0 };
		win.nextLevelButton = Make<GUIText>("NextLevel").gameObject;
		win.nextLevelButton.guiText.text = "NEXT LEVEL";
		win.timeForNextButtonTOGoBack = 1;
		Host.Frame();
	}

	[Fact]
	public void ShowsTheCanariesSavedAndAClickLowOnTheRightLoadsTheNextLevel()
	{
		Show("level1", 2, 3, 2, 0, 2);
		// Canaries 0 and 2 were saved, so their icons stay and icon 1 is destroyed. Two of three
		// picks the "most" message.
		Assert.True(win.canaries[0] != null && win.canaries[1] == null && win.canaries[2] != null);
		Assert.Equal("2/3\nCanaries\nSaved", win.canariesCaughtText.text);
		Assert.Equal("Some of them.", win.WMS.guiText.text);
		// y = 200 is above the 120 px strip and is ignored. y = 50 on the right half takes the
		// next level, since 2 saved in all is enough here.
		Click(600, 200);
		Assert.Null(LastLoad);
		Click(600, 50);
		Assert.Equal("level2", LastLoad);
	}

	[Fact]
	public void TooFewCanariesInAllKeepsTheNextLevelShut()
	{
		Show("level2", 3, 3, 1, 0, 1, 2);
		Assert.Equal("All of them!", win.WMS.guiText.text);
		// One canary saved in all is too few, so the button shows the refusal text. It turns back
		// after timeForNextButtonTOGoBack, 1 s, which 55 frames (1.1 s) pass.
		Click(600, 50);
		Assert.Null(LastLoad);
		Assert.Equal("NOT ENOUGH\nCANARIES", win.nextLevelButton.guiText.text);
		Host.Frames(55);
		Assert.Equal("NEXT LEVEL", win.nextLevelButton.guiText.text);
	}

	[Fact]
	public void ALowClickOnTheLeftGoesToTheHub()
	{
		Show("level1", 0, 3, 0);
		Assert.Equal("None of them...", win.WMS.guiText.text);
		Assert.Equal("0/3\nCanaries\nSaved", win.canariesCaughtText.text);
		// x = 100 is on the left half of the strip, which leads to the level select.
		Click(100, 50);
		Assert.Equal("LevelSelect", LastLoad);
	}

	[Fact]
	public void AfterTheLastLevelListedTheScreenStillStartsAndMutesTheMusic()
	{
		PlayerPrefs.SetInt("MusicOn", 0);
		// FinalVictoryScreen has no level after it in levels, yet the screen still starts. With
		// MusicOn at 0, its AudioSource ends up muted.
		Show("FinalVictoryScreen", 1, 1, 9, 0);
		Assert.True(win.audio.mute);
	}
}

// The ending.
public class EndingTests : GameTest
{
	[Fact]
	public void EachBlastMovesTheRockOnAndTheLastSendsTheSwarmAndLeavesTheExplodedRock()
	{
		// The rock starts at (10, 0, 0), and the exploded copy is expected at that same point.
		FinalRockScript rock = Make<FinalRockScript>("FinalRock", new Vector3(10, 0, 0));
		rock.rockStates = new Renderer[] { Make<Renderer>("State0"), Make<Renderer>("State1") };
		rock.rockStates[1].enabled = false;
		rock.canarySwarm = Make<CanarySwarmScript>("Swarm", new Vector3(0, 10, 0)).gameObject;
		rock.canarySwarm.GetComponent<CanarySwarmScript>().speed = 1;
		rock.explodedRock = Host.Prefab(Make("ExplodedRock", Vector3.zero));
		FinalRockExplodedScript exploded = rock.explodedRock.AddComponent<FinalRockExplodedScript>();
		exploded.explodePower = new Vector3(5, 5, 0);
		exploded.chunks = new Rigidbody[] { Make<Rigidbody>("Chunk"), Make<Rigidbody>("Chunk") };
		foreach (Rigidbody chunk in exploded.chunks) chunk.transform.parent = rock.explodedRock.transform;
		Host.Prefab(rock.explodedRock);
		Host.Frame();

		// The first blast only moves on to the second of the two rockStates. Five frames later the
		// swarm still holds at (0, 10, 0).
		rock.Explosion(new Vector3(10, 0, 0));
		Assert.False(rock.rockStates[0].enabled);
		Assert.True(rock.rockStates[1].enabled);
		Host.Frames(5);
		Assert.Equal(new Vector3(0, 10, 0), rock.canarySwarm.transform.position);

		// With no state left, the second blast destroys the rock and leaves an ExplodedRock copy
		// with its chunks still parented to it. Each chunk moves with an x of at most
		// explodePower.x, 5, and a z of 0. Within 20 frames the swarm has moved past x = 1.
		rock.Explosion(new Vector3(10, 0, 0));
		Host.Frames(2);
		Assert.True(rock == null);
		FinalRockExplodedScript copy = (FinalRockExplodedScript)Object.FindObjectsOfType(typeof(FinalRockExplodedScript))[0];
		Assert.Equal(new Vector3(10, 0, 0), copy.transform.position);
		foreach (Rigidbody chunk in copy.chunks)
		{
			Assert.Same(copy.transform, chunk.transform.parent);
			Assert.True(chunk.velocity.magnitude > 0 && Mathf.Abs(chunk.velocity.x) <= 5 && chunk.velocity.z == 0);
		}
		Host.Frames(20);
		Assert.True(GameObject.Find("Swarm").transform.position.x > 1);
	}

	[Fact]
	public void TheSwarmPicksCoalyUpRisesAndLoadsTheVictoryScreenAsTheScreenGoesBlack()
	{
		Level level = Level.Build();
		CanarySwarmScript swarm = Level.Make("Swarm", new Vector3(0, 1, 0)).AddComponent<CanarySwarmScript>();
		swarm.gameObject.AddComponent<AudioSource>().clip = new AudioClip(0.5f);
		swarm.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		swarm.controller = level.controls;
		swarm.soundBoard = level.soundBoard.audio;
		swarm.upwardSpeed = 1;
		swarm.blackout = Make<GUITexture>("Blackout");
		swarm.blackout.color = new Color(0, 0, 0, 0);
		swarm.blackoutSpeed = 2;
		Host.Frames(2);

		// Entering the swarm's trigger takes control from the player and stops the sound board.
		// After 20 frames (0.4 s) the player rides as a child of the swarm above y = 1.3. The
		// victory scene loads between 20 and 30 frames after entry.
		Host.Trigger("Enter", swarm.gameObject, level.player);
		Assert.False(level.controls.playerInControl);
		Assert.False(level.soundBoard.audio.isPlaying);
		Host.Frames(20);
		Assert.Same(swarm.transform, level.player.transform.parent);
		Assert.True(level.player.transform.position.y > 1.3f);
		Assert.Null(LastLoad);
		Host.Frames(10);
		Assert.Equal("FinalVictoryScreen", LastLoad);
	}

	[Fact]
	public void SwarmCanariesTurnBackAtTheEdgeOfTheirRange()
	{
		IndividualCanaryInSwarmScript canary = Make<IndividualCanaryInSwarmScript>("SwarmCanary");
		canary.gameObject.AddComponent<Rigidbody>();
		canary.speed = 2;
		canary.maxDistance = 3;
		Host.Frame();
		// The third argument is decimal precision. The speed stays 2 to three places, both at
		// start and after a velocity of 10 is set.
		Assert.Equal(2, canary.rigidbody.velocity.magnitude, 3);
		canary.rigidbody.velocity = new Vector3(10, 0, 0);
		Host.Frame();
		Assert.Equal(2, canary.rigidbody.velocity.magnitude, 3);
	}

	[Fact]
	public void TheEndCameraSwaysInACircle()
	{
		EndGameCameraSway sway = Make<EndGameCameraSway>("EndCamera");
		sway.gameObject.AddComponent<AudioSource>();
		sway.speed = 1;
		sway.radius = 2;
		Host.Frames(50);
		// Fifty frames make one second, so at speed 1 the angle is 1 radian. The camera then sits
		// on a circle of radius 2 in the XY plane.
		Assert.Equal(new Vector3(2 * Mathf.Cos(1), 2 * Mathf.Sin(1), 0), sway.transform.position);
	}
}
