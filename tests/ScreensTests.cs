/*
 * Drives the title menu, the GUI-texture menu, the intro animatic and the delete-saves screen
 * through simulated frames, clicks and presses. Each test then checks which scene was asked to
 * load, through LastLoad, and what PlayerPrefs hold. Each class wires the fields its component
 * reads by hand with Make, and calls Host.Frame once so the component starts before any input.
 * Clicks put the middle of the screen at (400, 300), with y growing upward. The saved keys
 * LastLevelPlayed and Rewatch decide where each button leads.
 */
using UnityEngine;
using Xunit;

// The title menu.
public class TitleMenuTests : GameTest
{
	MainMenuController menu;

	public TitleMenuTests() : base("NewMenu") { }

	// Buttons stand 10 units in front of the camera; the middle of the screen is Play.
	void Build()
	{
		MainCamera(Vector3.zero);
		menu = Make<MainMenuController>("Menu");
		menu.theScreen = Make<Renderer>("Screen").gameObject;
		menu.buttonPlay = Make<BoxCollider>("Play", new Vector3(0, 0, 10));
		menu.playButtonPos = new Vector3(0, 0, 10);
		menu.buttonCredits = Make<BoxCollider>("Credits", new Vector3(3, 0, 10));
		menu.creditsButtonPos = new Vector3(3, 0, 10);
		menu.buttonBack = Make<BoxCollider>("Back", new Vector3(-3, 0, 10));
		menu.deleteEverything = Make<BoxCollider>("Delete", new Vector3(0, -3, 10));
		menu.buttonCinematic = Make<BoxCollider>("Cinematic", new Vector3(0, 3, 10));
		menu.noCinematicTexture = new Texture();
		menu.speed = 1;
		menu.creditsPos = new Vector3(10, 0, 0);
		Host.Frame();
	}

	[Fact]
	public void PlayLoadsTheIntroTheFirstTimeAndTheHubOnceALevelIsSaved()
	{
		Build();
		// No LastLevelPlayed is saved yet, so Play at the middle of the screen goes to the intro.
		Click(400, 300);
		Assert.Equal("IntroAnimatic", LastLoad);

		Host.Reset("NewMenu");
		PlayerPrefs.SetString("LastLevelPlayed", "level1");
		Build();
		Click(400, 300);
		Assert.Equal("LevelSelect", LastLoad);
	}

	[Fact]
	public void CreditsAndBackScrollTheScreen()
	{
		Build();
		// 560 lies right of the middle, on the Credits side at x = 3. Sixty frames at speed 1
		// bring the screen to creditsPos, and the Back click at 240 returns it to startPos.
		Click(560, 300);
		Host.Frames(60);
		Assert.Equal(menu.creditsPos, menu.theScreen.transform.position);
		Click(240, 300);
		Host.Frames(60);
		Assert.Equal(menu.startPos, menu.theScreen.transform.position);
		// Neither scroll asks for a scene load.
		Assert.Null(LastLoad);
	}

	[Fact]
	public void TheDeleteButtonDeletesAllSavesOnlyAfterThreeClicks()
	{
		PlayerPrefs.SetString("LastLevelPlayed", "level2");
		Build();
		// y = 140 is below the middle, where Delete sits at y = -3. Three clicks leave the save in
		// place, and the fourth wipes it and reloads the menu.
		for (int i = 0; i < 3; i++) Click(400, 140);
		Assert.Equal("level2", PlayerPrefs.GetString("LastLevelPlayed"));
		Click(400, 140);
		Assert.Equal("", PlayerPrefs.GetString("LastLevelPlayed"));
		Assert.Equal("NewMenu", LastLoad);
	}

	[Fact]
	public void TheCinematicButtonIsGoneUntilTheIntroWasWatched()
	{
		Build();
		// Without the Rewatch key, the screen shows noCinematicTexture and a click up at y = 460,
		// over the Cinematic collider, does nothing. Watching the intro sets Rewatch to 1, as
		// IntroTests checks.
		Assert.Same(menu.noCinematicTexture, menu.theScreen.renderer.material.mainTexture);
		Click(400, 460);
		Assert.Null(LastLoad);

		Host.Reset("NewMenu");
		PlayerPrefs.SetInt("Rewatch", 1);
		Build();
		Click(400, 460);
		Assert.Equal("IntroAnimatic", LastLoad);
	}
}

// The GUI-texture menu. Button rectangles are measured from the middle of the screen.
public class GuiTextureMenuTests : GameTest
{
	MainMenuScript menu;

	public GuiTextureMenuTests() : base("NewMenu")
	{
		menu = Make<MainMenuScript>("Menu");
		// Every public GUITexture field gets its own object named after the field, so no button
		// the script reads is left null.
		foreach (System.Reflection.FieldInfo f in typeof(MainMenuScript).GetFields())
			if (f.FieldType == typeof(GUITexture)) f.SetValue(menu, Make<GUITexture>(f.Name));
		// Offsets are fractions of the 800 by 600 screen, measured from its middle, and sizes are
		// pixels. New Game at 0.1 starts 80 px right of the middle, making a 100 by 50 box at x
		// 480 to 580 and y 300 to 350, which holds the press at (530, 325).
		menu.levelSelectButtonScreenPercentage = new Vector2(-0.25f, 0);
		menu.newGameButtonScreenPercentage = new Vector2(0.1f, 0);
		menu.creditsButtonScreenPercentage = new Vector2(0.1f, -0.2f);
		menu.backButtonScreenPercentage = new Vector2(1.1f, -0.3f);
		menu.levelSelectButtonSize = menu.newGameButtonSize = menu.creditsButtonSize = menu.backButtonSize = new Vector2(100, 50);
		menu.level04ButtonScreenPercentage = new Vector2(1.15f, 0.1f);
		menu.level04ButtonSize = new Vector2(0, 50);
		menu.scrollSpeedBase = 3000;
		Host.Frame();
	}

	[Fact]
	public void NewGameLoadsLevel1()
	{
		Press(530, 325);
		Assert.Equal("level1", LastLoad);
	}

	[Fact]
	public void LevelSelectAndCreditsScrollToTheirPageAndBackScrollsHome()
	{
		Click(250, 325);
		Host.Frames(15);
		Assert.Equal(MainMenuScript.screens.levels, menu.currentScreen);
		// Back sits 1.1 screens right and 0.3 down, at x 880 to 980 and y 120 to 170 on the home
		// page. The click at (530, 145) hits it after the scroll to the levels page.
		Click(530, 145);
		Host.Frames(15);
		Assert.Equal(MainMenuScript.screens.main, menu.currentScreen);
		Click(530, 205);
		Host.Frames(15);
		Assert.Equal(MainMenuScript.screens.credits, menu.currentScreen);
		Click(530, 145);
		Host.Frames(15);
		Assert.Equal(MainMenuScript.screens.main, menu.currentScreen);
		Assert.Equal(80f, menu.creditsButton.pixelInset.x); // Credits is back home too
		Click(250, 325);
		Host.Frames(15);
		// Level 4's band is y 360 to 410: 0.1 of 600 above the middle, and 50 high. That band
		// holds the press at y = 385 on the levels page.
		Press(560, 385);
		Assert.Equal("level4", LastLoad);
	}
}

// The intro animatic.
public class IntroTests : GameTest
{
	IntroAnimationScript intro;

	public IntroTests() : base("IntroAnimatic")
	{
		intro = Make<Renderer>("Intro").gameObject.AddComponent<IntroAnimationScript>();
		intro.textures = new Texture[] { new Texture(), new Texture() };
		intro.timing = new float[] { 1, 0.5f };
	}

	[Fact]
	public void ShowsEachTextureForItsTimeThenTheTutorialTheFirstTime()
	{
		// The timings assume 50 frames to a second. At 45 frames (0.9 s) the first texture still
		// shows, and at 55 (1.1 s) its 1 s has passed. At 81 (1.62 s) the 1.5 s total is over, and
		// a first viewing goes to the tutorial and stores both keys.
		Host.Frames(45);
		Assert.Same(intro.textures[0], intro.renderer.material.mainTexture);
		Host.Frames(10);
		Assert.Same(intro.textures[1], intro.renderer.material.mainTexture);
		Assert.Null(LastLoad);
		Host.Frames(26);
		Assert.Equal("tutorial", LastLoad);
		Assert.Equal(1, PlayerPrefs.GetInt("Rewatch"));
		Assert.Equal("IntroAnim", PlayerPrefs.GetString("LastLevelPlayed"));
	}

	[Fact]
	public void OnceWatchedItGoesBackToTheMenu()
	{
		PlayerPrefs.SetInt("Rewatch", 1);
		// With Rewatch already 1, the 80 frames (1.6 s) pass the end and lead back to the menu
		// instead.
		Host.Frames(80);
		Assert.Equal("NewMenu", LastLoad);
	}
}

// The delete-saves screen.
public class DeleteSavesTests : GameTest
{
	public DeleteSavesTests() : base("PlayThisToDeleteAllSaves")
	{
		MainCamera(Vector3.zero);
		DeleteSaves screen = Make<DeleteSaves>("DeleteSaves");
		screen.YES = Make<BoxCollider>("YES", new Vector3(-3, 0, 10));
		screen.NO = Make<BoxCollider>("NO", new Vector3(3, 0, 10));
		PlayerPrefs.SetInt("level1Canary0", 1);
		// Starting from a frozen timeScale lets both tests show that either choice restores it to
		// 1.
		Time.timeScale = 0;
		Host.Frame();
	}

	[Fact]
	public void YesDeletesAllSavesAndLoadsTheMenu()
	{
		// 240 is left of the middle, on YES at x = -3, while 560 is right of it, on NO at x = 3.
		Press(240, 300);
		Assert.Equal(0, PlayerPrefs.GetInt("level1Canary0"));
		Assert.Equal("NewMenu", LastLoad);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NoKeepsTheSavesAndGoesBackToTheHub()
	{
		Press(560, 300);
		Assert.Equal(1, PlayerPrefs.GetInt("level1Canary0"));
		Assert.Equal("LevelSelect", LastLoad);
		Assert.Equal(1, Time.timeScale);
	}
}
