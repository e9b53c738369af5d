using UnityEngine;
using Xunit;

// Jobs 9 to 14: Coaly, the camera, the level and the canaries, in level1 as the example builds it.
// Coaly stands at (0, 0.5) in the middle of the 800x600 screen; a pixel is 0.01925 units there.
public abstract class LevelTest : GameTest
{
	protected Level level;

	protected LevelTest(bool mobile = false)
	{
		if (mobile) Application.platform = RuntimePlatform.Android;
		level = Level.Build();
		Host.Frames(2);
	}

	protected void Land() { Host.Collide("Enter", level.player, level.ground, Vector3.up, Vector3.zero, new Vector3(0, -3, 0)); }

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

// Job 9: Coaly's controls.
public class ControlsTests : LevelTest
{
	[Fact]
	public void ADragFromCoalyShowsTheDotsAndReleaseJumpsWithTheImpulseItSets()
	{
		Land();
		Press(400, 300);
		Press(500, 400);
		Assert.True(Hands.GetBool("Preparing"));
		Assert.Equal(8, System.Array.FindAll(Object.FindObjectsOfType(typeof(Renderer)), r => r.name == "TrajectoryDot" && ((Renderer)r).enabled).Length);
		Assert.True(GameObject.Find("The_Player/Stretcher/StretchMesh").renderer.enabled);
		Release(500, 400);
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
		Drag(400, 300, 700, 600);
		Assert.Equal(3.23f, Velocity.x, 2);
		Assert.Equal(6.45f, Velocity.y, 2);
	}

	[Fact]
	public void TooShortADragOrNoGroundCancelsTheJump()
	{
		Land();
		Drag(400, 300, 402, 302);
		Assert.Equal(Vector3.zero, Velocity);
		Assert.True(Hands.GetBool("Cancel"));

		Host.Collide("Exit", level.player, level.ground, Vector3.up, Vector3.zero, Vector3.zero);
		Drag(400, 300, 500, 400);
		Assert.Equal(Vector3.zero, Velocity);
	}

	[Fact]
	public void HoldingAwayFromCoalyOrDraggingBelowHimRollsHim()
	{
		Land();
		Press(100, 300);
		Press(100, 300);
		Assert.True(Velocity.x < 0);
		Assert.Equal(-1, Hands.GetInteger("RollDir"));
		Release(100, 300);
		level.player.rigidbody.velocity = Vector3.zero;
		Press(400, 300);
		Press(600, 200);
		Press(600, 200);
		Assert.True(Velocity.x > 0 && Velocity.y == 0);
		Assert.Equal(-1, level.eyes.transform.localScale.z);
	}

	[Fact]
	public void ThePanButtonTurnsFreePanningOnAndOff()
	{
		Camera_Class view = level.camera.GetComponent<Camera_Class>();
		Click(760, 560);
		Assert.Equal(0, Time.timeScale);
		Host.Frame();
		Assert.Equal(Camera_Class.cameraState.freePan, view.currentState);
		Assert.False(level.controls.playerInControl);
		Click(760, 560);
		Host.Frame();
		Assert.Equal(Camera_Class.cameraState.followingPlayer, view.currentState);
		Assert.True(level.controls.playerInControl);
		Assert.Equal(1, Time.timeScale);
	}
}

// Job 9 on a mobile platform: the same jump from a touch.
public class TouchControlsTests : LevelTest
{
	public TouchControlsTests() : base(true) { }

	[Fact]
	public void ATouchDraggedFromCoalyJumps()
	{
		Land();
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

// Job 10: the swipe controls.
public class SwipeControlsTests : GameTest
{
	Mouse_Reader_Version2 swipe;
	Rigidbody player;

	public SwipeControlsTests()
	{
		player = Make<Rigidbody>("The_Player");
		Make("SquashParent", Vector3.zero);
		swipe = Make<Mouse_Reader_Version2>("Main Camera");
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
		swipe.SendMessage("CanThePlayerJump", true);
		Swipe(100, 100);
		Assert.Equal(100 * 0.02f * 0.7071f, player.velocity.x, 3);
		Assert.Equal(80 * 0.02f * 0.7071f, player.velocity.y, 3);
		Assert.Equal("SquashParent", player.transform.parent.name);
		Host.Frame();
		Assert.True(player.transform.parent.localScale.x > 1);
		Host.Frames(12);
		Assert.Null(player.transform.parent);
	}

	[Fact]
	public void NoBoostBackwardsOrUpwardsOffTheGround()
	{
		Swipe(-100, 100);
		Assert.Equal(Vector3.zero, player.velocity);
		swipe.canGoBack = true;
		Swipe(-100, 100);
		Assert.True(player.velocity.x < 0 && player.velocity.y == 0);
	}

	[Fact]
	public void AShortSwipeNudges()
	{
		swipe.SendMessage("CanThePlayerJump", true);
		Swipe(30, 0);
		Assert.Equal(20 * 0.02f, player.velocity.x, 3);
		Assert.Null(player.transform.parent);
	}
}
