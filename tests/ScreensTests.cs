using UnityEngine;
using Xunit;

public class TitleMenuTests : GameTest
{
	MainMenuController menu;

	public TitleMenuTests() : base("NewMenu") { }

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
		menu.speed = 1;
		menu.creditsPos = new Vector3(10, 0, 0);
		Host.Frame();
	}

	[Fact]
	public void PlayLoadsTheIntroTheFirstTimeAndTheHubOnceALevelIsSaved()
	{
		Build();
		Click(400, 300);
		Assert.Equal("IntroAnimatic", LastLoad);

		Host.Reset("NewMenu");
		PlayerPrefs.SetString("LastLevelPlayed", "level1");
		Build();
		Click(400, 300);
		Assert.Equal("LevelSelect", LastLoad);
	}
}
