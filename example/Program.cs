using UnityEngine;

// Unity's part for one level. It builds level1 from the real scripts, plays a short
// session from input and contacts, and prints what the scripts did.
public static class Program
{
	public static void Main()
	{
		Host.Reset("level1");
		Level level = Level.Build();
		Host.Frames(2);

		// Coaly lands on the ground, then a press on him is dragged up and to the right, and let go.
		Host.Collide("Enter", level.player, level.ground, Vector3.up, new Vector3(0, 0, 0), new Vector3(0, -3, 0));
		// The press must start within clickRadiusAroundCoal of the player to begin an aimed jump.
		// A press elsewhere rolls or hits a button.
		Host.mousePosition = new Vector2(400, 300);
		Host.mouseHeld = true;
		Host.Frame();
		Host.mousePosition = new Vector2(500, 400);
		Host.Frames(3);
		// Letting go while a swipe is active is what fires the jump. The held frames before it
		// only aim and place the dots.
		Host.mouseHeld = false;
		Host.Frame();
		System.Console.WriteLine("Jump velocity: " + level.player.rigidbody.velocity);

		// He flies to the cage and bumps it.
		Host.Collide("Exit", level.player, level.ground, Vector3.up, Vector3.zero, Vector3.zero);
		level.player.transform.position = new Vector3(4.4f, 1.5f, 0);
		Host.Collide("Enter", level.player, level.cage, new Vector3(-1, 0, 0), new Vector3(4.5f, 1, 0), new Vector3(3, 0, 0));
		Host.Frames(5);
		int freed = 0;
		foreach (GUITexture icon in Object.FindObjectsOfType(typeof(GUITexture)))
			if (icon.texture == level.canaryFull) freed++;
		System.Console.WriteLine("Canaries freed: " + freed);

		// He reaches the exit.
		level.player.transform.position = new Vector3(10, 0.5f, 0);
		Host.Trigger("Enter", level.player, level.exit);
		// LevelWon writes the save data and sets loadNext. WinScreen is loaded by a later FSM
		// Update, so a frame has to run before the check.
		Host.Frame();
		System.Console.WriteLine("Saved: level1Canary0 = " + PlayerPrefs.GetInt("level1Canary0") +
			", LastLevelPlayed = " + PlayerPrefs.GetString("LastLevelPlayed") +
			", TotalCanariesLastLevel = " + PlayerPrefs.GetInt("TotalCanariesLastLevel") +
			", TotalCanariesSaved = " + PlayerPrefs.GetInt("TotalCanariesSaved"));
		System.Console.WriteLine("Next level loaded: " + Application.loadedLevelName);
	}
}
