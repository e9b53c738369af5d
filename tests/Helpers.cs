using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new, empty run, then plays Unity's part: it builds objects as a scene file
// would, runs frames and gives input.
public abstract class GameTest
{
	protected GameTest(string level = "level1")
	{
		Host.Reset(level);
		// A fixed seed makes random waits and picks repeat from run to run, so counts such as
		// canary waves and rock placements stay stable.
		Random.seed = 7;
	}

	protected static GameObject Make(string name, Vector3 position, string tag = "Untagged") { return Level.Make(name, position, tag); }

	protected static T Make<T>(string name, Vector3 position = default(Vector3), string tag = "Untagged") where T : Component, new()
	{
		return Make(name, position, tag).AddComponent<T>();
	}

	protected static Camera MainCamera(Vector3 position)
	{
		return Make<Camera>("Main Camera", position, "MainCamera");
	}

	protected static void Press(float x, float y) { Host.mousePosition = new Vector2(x, y); Host.mouseHeld = true; Host.Frame(); }
	protected static void Release(float x, float y) { Host.mousePosition = new Vector2(x, y); Host.mouseHeld = false; Host.Frame(); }
	/// <summary>
	/// A click takes two frames, the press frame and then the release frame.
	/// </summary>
	protected static void Click(float x, float y) { Press(x, y); Release(x, y); }

	/// <summary>
	/// Null while no level has been loaded in this run.
	/// </summary>
	protected static string LastLoad { get { return Host.loadedLevels.Count == 0 ? null : Host.loadedLevels[Host.loadedLevels.Count - 1]; } }
}
