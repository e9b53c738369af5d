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

	static Burnable_Object_Script Burnable(string name, Vector3 position, string tag = "Burnable")
	{
		GameObject g = Level.Make(name, position, tag);
		g.AddComponent<BoxCollider>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<AudioSource>();
		Burnable_Object_Script b = g.AddComponent<Burnable_Object_Script>();
		b.steam = g.AddComponent<ParticleSystem>();
		return b;
	}

	static GameObject Trigger(string name, Vector3 position, string tag = "Untagged")
	{
		GameObject g = Level.Make(name, position, tag);
		g.AddComponent<BoxCollider>().isTrigger = true;
		return g;
	}

	// Job 15: fire.
	[Fact]
	public void BurningWoodSetsWhatItTouchesAlightThenBurnsOutIntoItsBrokenModelFreeingTheButton()
	{
		Burnable_Object_Script crate = Burnable("Crate", new Vector3(-3, 1, 0));
		crate.wooden = true;
		crate.burnOutTimeLength = 1;
		crate.brokenModel = Host.Prefab(Level.Make("BrokenCrate", Vector3.zero));
		Burnable_Object_Script box = Burnable("Box", new Vector3(-4, 1, 0));
		GameObject button = Trigger("Button", new Vector3(-3, 0, 0), "ButtonTop");
		button.AddComponent<Renderer>();
		button.AddComponent<AudioSource>();
		button.AddComponent<MeshFilter>();
		ButtonScript press = button.AddComponent<ButtonScript>();
		press.downState = new Mesh();
		press.upState = new Mesh();
		Host.Frame();
		Host.Trigger("Enter", crate.gameObject, button);
		Assert.Same(press.upState, button.GetComponent<MeshFilter>().mesh);

		crate.SendMessage("SetOnFire");
		Host.Collide("Enter", crate.gameObject, box.gameObject, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.True(box.onFire);
		Host.Frames(55);
		Assert.True(crate == null);
		Assert.Equal(new Vector3(-3, 1, 0), GameObject.Find("BrokenCrate").transform.position);
		Assert.Same(press.downState, button.GetComponent<MeshFilter>().mesh);
	}

	[Fact]
	public void LastingContactLightsSlowlyAndWaterPutsFireOutWithSteam()
	{
		Burnable_Object_Script box = Burnable("Box", new Vector3(-4, 1, 0));
		Burnable_Object_Script other = Burnable("Other", new Vector3(-5, 1, 0));
		other.howLongItTakesToLight = 0.5f;
		GameObject water = Trigger("Water", new Vector3(-4, 2, 0), "Water");
		Host.Frame();
		box.SendMessage("SetOnFire");
		Host.Collide("Stay", box.gameObject, other.gameObject, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Host.Frames(20);
		Assert.False(other.onFire);
		Host.Frames(10);
		Assert.True(other.onFire);

		Host.Trigger("Stay", other.gameObject, water);
		Assert.False(other.onFire);
		Assert.True(other.steam.isPlaying);
		other.SendMessage("SetOnFire");
		Assert.False(other.onFire);
		Host.Trigger("Exit", other.gameObject, water);
		Host.Frames(10);
		other.SendMessage("SetOnFire");
		Assert.True(other.onFire);
	}

	[Fact]
	public void ALanternKnockedByCoalyFallsAndLightsOilWhichSetsThingsAlight()
	{
		GameObject lantern = Level.Make("Lantern", new Vector3(-3, 3, 0), "Lantern");
		lantern.AddComponent<BoxCollider>();
		lantern.AddComponent<AudioSource>();
		lantern.AddComponent<Rigidbody>().useGravity = false;
		lantern.AddComponent<Lantern>().fireParticles = new ParticleSystem[] { lantern.AddComponent<ParticleSystem>() };
		GameObject oil = Trigger("Oil", new Vector3(-3, 0, 0), "Oil");
		oil.AddComponent<AudioSource>();
		Oil_flames flames = oil.AddComponent<Oil_flames>();
		flames.fireParticles = oil.AddComponent<ParticleSystem>();
		flames.smokeParticles = Level.Make("Smoke", Vector3.zero).AddComponent<ParticleSystem>();
		Burnable_Object_Script box = Burnable("Box", new Vector3(-4, 0, 0));
		Host.Frame();

		Host.Collide("Enter", lantern, level.player, new Vector3(1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.True(lantern.rigidbody.useGravity);
		Host.Trigger("Enter", lantern, oil);
		Assert.True(flames.onFire && flames.fireParticles.isPlaying);
		Host.Frame();
		Assert.True(lantern.rigidbody == null && lantern.GetComponent<Lantern>() == null);
		Host.Trigger("Stay", oil, box.gameObject);
		Assert.True(box.onFire);
	}

	[Fact]
	public void BrokenWoodLosesItsCollidersThenGoes()
	{
		GameObject broken = Level.Make("BrokenWood", Vector3.zero);
		broken.AddComponent<AudioSource>();
		BrokenWoodScript wood = broken.AddComponent<BrokenWoodScript>();
		wood.colliders = new GameObject[] { Level.Make("Plank", Vector3.zero), Level.Make("Plank", Vector3.zero) };
		foreach (GameObject plank in wood.colliders) { plank.AddComponent<Rigidbody>(); plank.AddComponent<BoxCollider>(); }
		wood.timeTillCollidersAreGone = 0.5f;
		wood.timeTillItsAllGone = 1;
		wood.pauseBetweenColliderDeletion = 0.1f;
		Host.Frames(27);
		Assert.True(wood.colliders[0].collider == null && wood.colliders[1].rigidbody == null);
		Host.Frames(30);
		Assert.True(broken == null);
	}
}
