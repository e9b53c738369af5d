using UnityEngine;
using Xunit;

// Jobs 15 to 24: the level mechanics, in level1 as the example builds it.
public class MechanicsTests : GameTest
{
	Level level;

	public MechanicsTests() { level = Level.Build(); Host.Frames(2); }

	[Fact]
	public void CoalyRunningIntoAPillarBreaksItIntoFlyingChunksThatVanish()
	{
		GameObject pillar = Level.Make("Pillar", new Vector3(2, 1, 0));
		pillar.AddComponent<BoxCollider>();
		WoodSmash smash = pillar.AddComponent<WoodSmash>();
		smash.explodePower = 2;
		smash.brokenWoodSwitchTo = Level.Make("BrokenPillar", Vector3.zero);
		for (int i = 0; i < 2; i++)
		{
			GameObject chunk = Level.Make("Chunk", new Vector3(0, i, 0));
			chunk.transform.parent = smash.brokenWoodSwitchTo.transform;
			chunk.AddComponent<Rigidbody>();
			chunk.AddComponent<BoxCollider>();
			chunk.AddComponent<Wood_Chunk>().timeToDisapear = 1;
		}
		Host.Prefab(smash.brokenWoodSwitchTo);
		Host.Frame();
		level.player.rigidbody.velocity = new Vector3(4, 0, 0);

		Host.Collide("Enter", level.player, pillar, new Vector3(-1, 0, 0), new Vector3(1.5f, 1, 0), new Vector3(4, 0, 0));
		Host.Frame();

		Assert.True(pillar == null);
		Wood_Chunk[] chunks = (Wood_Chunk[])Object.FindObjectsOfType(typeof(Wood_Chunk));
		Assert.Equal(2, chunks.Length);
		Assert.Equal(new Vector3(8, 0, 0), chunks[0].rigidbody.velocity);
		Assert.Equal(new Vector3(2, 2, 0), chunks[1].transform.position);
		Assert.Single(level.state.brokenPillarsPosition);
		Host.Frames(60);
		Assert.Empty(Object.FindObjectsOfType(typeof(Wood_Chunk)));
	}
}
