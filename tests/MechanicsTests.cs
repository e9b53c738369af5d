/*
 * Builds level1 before each fact, then adds the one mechanism the fact needs, setting its fields
 * as a scene would, and checks it through contacts, triggers and frames. Small static helpers make
 * the recurring objects: burnables, trigger areas, objects passed through Host.Prefab, coloured
 * valve sides, red buttons, a weight and a water valve. Several facts chain systems together: a
 * weight pressing a button switches a valve, fire spreads from one burnable to the next, a lantern
 * lights oil, and something burning sets off TNT or cuts a rope.
 */
using UnityEngine;
using Xunit;

// The level mechanics, in level1 as the example builds it.
public class MechanicsTests : GameTest
{
	Level level;

	/// <summary>
	/// Each fact gets a freshly built level1 with two frames already run.
	/// </summary>
	public MechanicsTests() { level = Level.Build(); Host.Frames(2); }

	[Fact]
	public void CoalyRunningIntoAPillarBreaksItIntoFlyingChunksThatVanish()
	{
		// The pillar at (2, 1) breaks into a copy of BrokenPillar, whose two chunks sit at local y
		// 0 and 1.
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
		// Coaly must be moving when the contact comes; its relative velocity is also (4, 0, 0).
		level.player.rigidbody.velocity = new Vector3(4, 0, 0);

		Host.Collide("Enter", level.player, pillar, new Vector3(-1, 0, 0), new Vector3(1.5f, 1, 0), new Vector3(4, 0, 0));
		Host.Frame();

		Assert.True(pillar == null);
		Wood_Chunk[] chunks = (Wood_Chunk[])Object.FindObjectsOfType(typeof(Wood_Chunk));
		Assert.Equal(2, chunks.Length);
		// The first chunk moves at 8 across, Coaly's 4 times explodePower 2.
		Assert.Equal(new Vector3(8, 0, 0), chunks[0].rigidbody.velocity);
		// The second chunk stands at the pillar's (2, 1) plus its local y of 1, giving (2, 2).
		Assert.Equal(new Vector3(2, 2, 0), chunks[1].transform.position);
		Assert.Single(level.state.brokenPillarsPosition);
		// After 60 frames the chunks, each with timeToDisapear 1, are gone.
		Host.Frames(60);
		Assert.Empty(Object.FindObjectsOfType(typeof(Wood_Chunk)));
	}

	/// <summary>
	/// A burnable with collider, rigidbody, audio and a steam particle system, tagged Burnable
	/// unless told otherwise.
	/// </summary>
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

	/// <summary>
	/// An object whose box collider is a trigger.
	/// </summary>
	static GameObject Trigger(string name, Vector3 position, string tag = "Untagged")
	{
		GameObject g = Level.Make(name, position, tag);
		g.AddComponent<BoxCollider>().isTrigger = true;
		return g;
	}

	// Fire.
	[Fact]
	public void BurningWoodSetsWhatItTouchesAlightThenBurnsOutIntoItsBrokenModelFreeingTheButton()
	{
		// The crate is wooden, burns out in 1 second and turns into a copy of BrokenCrate.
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
		// With the crate resting on it, the button shows its up mesh.
		Host.Trigger("Enter", crate.gameObject, button);
		Assert.Same(press.upState, button.GetComponent<MeshFilter>().mesh);

		crate.SendMessage("SetOnFire");
		// A burning crate entering contact with the box lights it at once.
		Host.Collide("Enter", crate.gameObject, box.gameObject, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.True(box.onFire);
		Host.Frames(55);
		// 55 frames later the crate is gone, BrokenCrate stands at its (-3, 1, 0), and the button
		// shows its down mesh.
		Assert.True(crate == null);
		Assert.Equal(new Vector3(-3, 1, 0), GameObject.Find("BrokenCrate").transform.position);
		Assert.Same(press.downState, button.GetComponent<MeshFilter>().mesh);
	}

	[Fact]
	public void LastingContactLightsSlowlyAndWaterPutsFireOutWithSteam()
	{
		Burnable_Object_Script box = Burnable("Box", new Vector3(-4, 1, 0));
		Burnable_Object_Script other = Burnable("Other", new Vector3(-5, 1, 0));
		// Other lights only after 0.5 seconds of contact, and has a burn sound.
		other.howLongItTakesToLight = 0.5f;
		other.audioSource = other.audio;
		other.soundBurn = new AudioClip(1);
		GameObject water = Trigger("Water", new Vector3(-4, 2, 0), "Water");
		Host.Frame();
		box.SendMessage("SetOnFire");
		// A lasting contact: after 20 frames Other is not alight, after 10 more it is, with its
		// burn sound playing.
		Host.Collide("Stay", box.gameObject, other.gameObject, new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Host.Frames(20);
		Assert.False(other.onFire);
		Host.Frames(10);
		Assert.True(other.onFire);

		Assert.True(other.audio.isPlaying && other.audio.clip == other.soundBurn);
		// Staying in water puts it out and starts the steam; while it is still wet, SetOnFire does
		// nothing.
		Host.Trigger("Stay", other.gameObject, water);
		Assert.False(other.onFire);
		Assert.True(other.steam.isPlaying);
		Assert.False(other.audio.isPlaying); // no burning sound once out
		other.SendMessage("SetOnFire");
		Assert.False(other.onFire);
		Host.Trigger("Exit", other.gameObject, water);
		// Ten frames after leaving the water it can be lit again.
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
		// The lantern hangs without gravity until Coaly hits it.
		lantern.AddComponent<Rigidbody>().useGravity = false;
		lantern.AddComponent<Lantern>().fireParticles = new ParticleSystem[] { lantern.AddComponent<ParticleSystem>() };
		GameObject oil = Trigger("Oil", new Vector3(-3, 0, 0), "Oil");
		oil.AddComponent<AudioSource>();
		Oil_flames flames = oil.AddComponent<Oil_flames>();
		flames.fireParticles = oil.AddComponent<ParticleSystem>();
		flames.smokeParticles = Level.Make("Smoke", Vector3.zero).AddComponent<ParticleSystem>();
		Burnable_Object_Script box = Burnable("Box", new Vector3(-4, 0, 0));
		Host.Frame();

		// The lantern is the first side of the contact and Coaly the other; the hit turns its
		// gravity on.
		Host.Collide("Enter", lantern, level.player, new Vector3(1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.True(lantern.rigidbody.useGravity);
		// Falling into the oil lights it and starts its fire particles; on the next frame the
		// lantern loses its rigidbody and Lantern script.
		Host.Trigger("Enter", lantern, oil);
		Assert.True(flames.onFire && flames.fireParticles.isPlaying);
		Host.Frame();
		Assert.True(lantern.rigidbody == null && lantern.GetComponent<Lantern>() == null);
		// Burning oil lights a burnable that stays in it.
		Host.Trigger("Stay", oil, box.gameObject);
		Assert.True(box.onFire);
	}

	[Fact]
	public void BrokenWoodLosesItsCollidersThenGoes()
	{
		GameObject broken = Level.Make("BrokenWood", Vector3.zero);
		broken.AddComponent<AudioSource>();
		BrokenWoodScript wood = broken.AddComponent<BrokenWoodScript>();
		// Two planks lose their colliders and rigidbodies within timeTillCollidersAreGone of 0.5,
		// with 0.1 between removals.
		wood.colliders = new GameObject[] { Level.Make("Plank", Vector3.zero), Level.Make("Plank", Vector3.zero) };
		foreach (GameObject plank in wood.colliders) { plank.AddComponent<Rigidbody>(); plank.AddComponent<BoxCollider>(); }
		wood.timeTillCollidersAreGone = 0.5f;
		wood.timeTillItsAllGone = 1;
		wood.pauseBetweenColliderDeletion = 0.1f;
		// After 27 frames both planks have lost those parts; 30 frames later the whole broken wood
		// is gone.
		Host.Frames(27);
		Assert.True(wood.colliders[0].collider == null && wood.colliders[1].rigidbody == null);
		Host.Frames(30);
		Assert.True(broken == null);
	}

	static GameObject Prefab(string name, string tag = "Untagged")
	{
		// An object passed through Host.Prefab, with a renderer, a trigger sphere and audio, for
		// scripts to copy.
		GameObject g = Host.Prefab(Level.Make(name, Vector3.zero, tag));
		g.AddComponent<Renderer>();
		g.AddComponent<SphereCollider>().isTrigger = true;
		g.AddComponent<AudioSource>();
		return g;
	}

	/// <summary>
	/// A valve side of one colour; sideA is red, the same red as every button made by Button.
	/// </summary>
	static GameObject Side(Color colour)
	{
		GameObject side = Level.Make("Side", Vector3.zero);
		side.AddComponent<Renderer>().material.color = colour;
		return side;
	}

	/// <summary>
	/// A red trigger button tagged ButtonTop, with the mesh filter its up and down states need.
	/// </summary>
	static ButtonScript Button(Vector3 position)
	{
		GameObject g = Trigger("Button", position, "ButtonTop");
		g.AddComponent<Renderer>().material.color = Color.red;
		g.AddComponent<AudioSource>();
		g.AddComponent<MeshFilter>();
		return g.AddComponent<ButtonScript>();
	}

	/// <summary>
	/// A weight far from everything else, sent as the thing that presses a button.
	/// </summary>
	static GameObject Weight()
	{
		GameObject g = Level.Make("Weight", new Vector3(-10, 5, 0));
		g.AddComponent<SphereCollider>();
		g.AddComponent<Rigidbody>();
		return g;
	}

	// A valve 5 units above the ground pours five tiles, at y 4 down to 0.
	static ValveScript Valve()
	{
		GameObject g = Level.Make("Valve", new Vector3(7, 5, 0), "Valve");
		g.AddComponent<AudioSource>();
		ValveScript valve = g.AddComponent<ValveScript>();
		valve.sideA = Side(Color.red);
		valve.sideB = Side(Color.blue);
		valve.waterSplash = Level.Make("Splash", Vector3.zero).AddComponent<ParticleSystem>();
		valve.waterSplash2 = Level.Make("Splash2", Vector3.zero).AddComponent<ParticleSystem>();
		// The valve pours copies of this tile, which is tagged Water.
		valve.waterPrefab = Prefab("WaterTile", "Water");
		valve.waterPrefab.AddComponent<Water_tile_script>().scrollSpeed = 1;
		return valve;
	}

	static Water_tile_script[] Tiles() { return (Water_tile_script[])Object.FindObjectsOfType(typeof(Water_tile_script)); }
	/// <summary>
	/// A tile counts as pouring only when on, visible and still tagged Water.
	/// </summary>
	static bool Pouring(Water_tile_script tile) { return tile.isItOn && tile.renderer.enabled && tile.tag == "Water"; }

	// Water.
	[Fact]
	public void AValvePoursWaterDownToTheGroundAndAButtonOfItsColourTurnsItOffWhilePressed()
	{
		Valve();
		ButtonScript button = Button(new Vector3(-8, 0, 0));
		GameObject weight = Weight();
		// Two frames let the valve lay its column: five tiles, the last at ground level (7, 0, 0).
		Host.Frames(2);
		Water_tile_script[] tiles = Tiles();
		Assert.Equal(5, tiles.Length);
		Assert.Equal(new Vector3(7, 0, 0), tiles[4].transform.position);
		Assert.True(System.Array.TrueForAll(tiles, Pouring));

		// The weight on the red button turns every tile off.
		Host.Trigger("Enter", button.gameObject, weight);
		Assert.True(System.Array.TrueForAll(tiles, t => !Pouring(t)));
		// What the water lands on moves: the column is rebuilt, and stays off.
		level.ground.transform.position += new Vector3(1, 0, 0);
		Host.Frames(2);
		Assert.True(System.Array.TrueForAll(Tiles(), t => !t.isItOn));
		// Lifting the weight turns the rebuilt column on.
		Host.Trigger("Exit", button.gameObject, weight);
		Assert.True(System.Array.TrueForAll(Tiles(), Pouring));
		// With nothing below, no column; when the ground is back, it pours again.
		level.ground.transform.position += new Vector3(30, 0, 0);
		// With the ground 30 units away no tiles are laid; when it is back, the five return.
		Host.Frames(2);
		Assert.Empty(Tiles());
		level.ground.transform.position -= new Vector3(30, 0, 0);
		Host.Frames(2);
		Assert.Equal(5, Tiles().Length);
	}

	[Fact]
	public void ASecondPressedButtonTurnsTheValveBackOn()
	{
		Valve();
		ButtonScript first = Button(new Vector3(-8, 0, 0)), second = Button(new Vector3(-6, 0, 0));
		GameObject weight = Weight();
		Host.Frames(2);
		Host.Trigger("Enter", first.gameObject, weight);
		// A second pressed button turns the valve back on, and releasing it turns it off again
		// while the first stays pressed.
		Host.Trigger("Enter", second.gameObject, weight);
		Assert.True(System.Array.TrueForAll(Tiles(), Pouring));
		Host.Trigger("Exit", second.gameObject, weight);
		Assert.False(Pouring(Tiles()[0]));
	}

	[Fact]
	public void ABarrelInTheStreamBlocksOnlyTheTilesBelowIt()
	{
		Valve();
		Host.Frames(2);
		// The barrel at (7.3, 2) hangs into the stream at the height of the third tile.
		GameObject barrel = Level.Make("Barrel", new Vector3(7.3f, 2, 0), "MetalBarrel");
		barrel.AddComponent<SphereCollider>();
		barrel.AddComponent<Burnable_Object_Script>();
		Host.Frame();
		Water_tile_script[] tiles = Tiles();
		// Blocked at tile 2, tiles 0 and 1 pour while 2 to 4 stop, and one extra WaterTile
		// renderer without the tile script appears.
		Host.Trigger("Stay", tiles[2].gameObject, barrel);
		Host.Frame();
		Assert.True(Pouring(tiles[0]) && Pouring(tiles[1]));
		Assert.False(Pouring(tiles[2]) || Pouring(tiles[3]) || Pouring(tiles[4]));
		Assert.Single(System.Array.FindAll(Object.FindObjectsOfType(typeof(Renderer)), r => r.name == "WaterTile" && ((Renderer)r).enabled && ((Renderer)r).GetComponent<Water_tile_script>() == null));
		// Once the barrel leaves, all five pour again.
		Host.Trigger("Exit", tiles[2].gameObject, barrel);
		Host.Frame();
		Assert.True(System.Array.TrueForAll(tiles, Pouring));
	}

	[Fact]
	public void LeaksDripOnACycleAndDropsGrowFallAndSplash()
	{
		Water_Leak_Script leak = Level.Make("Leak", new Vector3(-5, 5, 0)).AddComponent<Water_Leak_Script>();
		// Drops leave at 0.1 and 0.3 of each one-second cycle.
		leak.leakTimes = new float[] { 0.1f, 0.3f };
		leak.leakCycleLength = 1;
		leak.waterDrop = Prefab("Drop");
		leak.waterDrop.AddComponent<Rigidbody>().useGravity = false;
		Water_Drop_Script drop = leak.waterDrop.AddComponent<Water_Drop_Script>();
		drop.targetSize = Vector3.one;
		drop.growthSpeed = 0.5f;
		drop.growthTime = 0.2f;
		drop.splash = new AudioClip(0.3f);
		// After 14 frames one drop exists, grown near full size and still held; 5 frames later it
		// falls, and 45 more bring the count to three.
		Host.Frames(14);
		Water_Drop_Script[] drops = (Water_Drop_Script[])Object.FindObjectsOfType(typeof(Water_Drop_Script));
		Assert.Single(drops);
		Assert.True(drops[0].transform.localScale.x > 0.9f && !drops[0].rigidbody.useGravity);
		Host.Frames(5);
		Assert.True(drops[0].rigidbody.useGravity);
		Host.Frames(45);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Water_Drop_Script)).Length);

		// A drop touching the ground loses rigidbody and renderer and plays its splash; 20 frames
		// later it is gone.
		Host.Trigger("Stay", drops[0].gameObject, level.ground);
		Host.Frame();
		Assert.True(drops[0].rigidbody == null && drops[0].renderer == null && drops[0].audio.isPlaying);
		Host.Frames(20);
		Assert.True(drops[0] == null);
	}

	[Fact]
	public void TheWaterControllerChainsItsMoleculesWithSprings()
	{
		Water_Controller flow = Level.Make("Flow", Vector3.zero).AddComponent<Water_Controller>();
		// Three molecules spawn 0.1 seconds apart.
		flow.moleculeAmount = 3;
		flow.timeBetweenSpawns = 0.1f;
		flow.sizeDifferenceFromFrontToBack = 0.5f;
		flow.waterPrefab = Host.Prefab(Level.Make("Molecule", Vector3.zero));
		flow.waterPrefab.AddComponent<Rigidbody>();
		flow.waterPrefab.AddComponent<SpringJoint>();
		Host.Frames(30);
		SpringJoint[] springs = (SpringJoint[])Object.FindObjectsOfType(typeof(SpringJoint));
		Assert.Equal(3, springs.Length);
		// The first spring has no connected body and each later one is connected to the one
		// before, forming a chain; the last is scaled to 2.
		Assert.Null(springs[0].connectedBody);
		Assert.Same(springs[0].rigidbody, springs[1].connectedBody);
		Assert.Same(springs[1].rigidbody, springs[2].connectedBody);
		Assert.Equal(new Vector3(2, 2, 2), springs[2].transform.localScale);
	}

	// Oil.
	[Fact]
	public void AButtonTurnsAnOilValveOnAndItsDropsLeavePuddlesAndOilBarrels()
	{
		GameObject g = Level.Make("OilValve", new Vector3(-6, 5, 0), "Valve");
		Oil_Valve_Script valve = g.AddComponent<Oil_Valve_Script>();
		valve.sideA = Side(Color.red);
		valve.sideB = Side(Color.blue);
		// Drops leave from the valve itself, one each 0.5 seconds while it is on.
		valve.nozzleEnd = g.transform;
		valve.dripTime = 0.5f;
		valve.drip = Prefab("OilDrop");
		valve.drip.AddComponent<Rigidbody>().useGravity = false;
		Oil_Drop_Script drop = valve.drip.AddComponent<Oil_Drop_Script>();
		drop.targetSize = Vector3.one;
		drop.growthSpeed = 0.5f;
		drop.growthTime = 0.2f;
		drop.splashSound = new AudioClip(0.2f);
		drop.oil = Host.Prefab(Level.Make("Puddle", Vector3.zero, "Oil"));
		drop.layerMasker = 1;
		ButtonScript button = Button(new Vector3(-8, 0, 0));
		GameObject weight = Weight();
		// With no button pressed the valve drips nothing for 30 frames.
		Host.Frames(30);
		Assert.Empty(Object.FindObjectsOfType(typeof(Oil_Drop_Script)));

		// The weight on the button turns it on; 26 frames later one drop exists.
		Host.Trigger("Enter", button.gameObject, weight);
		Host.Frames(26);
		Oil_Drop_Script[] drops = (Oil_Drop_Script[])Object.FindObjectsOfType(typeof(Oil_Drop_Script));
		Assert.Single(drops);
		// The drop is moved just above the ground before it touches it, and its puddle appears at
		// (-6, 0.51, 0).
		drops[0].transform.position = new Vector3(-6, 0.3f, 0);
		Host.Trigger("Stay", drops[0].gameObject, level.ground);
		Assert.Equal(new Vector3(-6, 0.51f, 0), GameObject.Find("Puddle").transform.position);
		// 15 frames later the drop is gone.
		Host.Frames(15);
		Assert.True(drops[0] == null);

		GameObject barrel = Level.Make("Barrel", new Vector3(-6, 1, 0), "MetalBarrel");
		barrel.AddComponent<SphereCollider>();
		barrel.AddComponent<Metal_Barrel_Script>().oilyBarrel = new Mesh();
		barrel.AddComponent<MeshFilter>();
		Host.Frames(15);
		drops = (Oil_Drop_Script[])Object.FindObjectsOfType(typeof(Oil_Drop_Script));
		// A drop touching a metal barrel retags it BurnableBarrel and swaps in the oily mesh.
		Host.Trigger("Stay", drops[0].gameObject, barrel);
		Assert.Equal("BurnableBarrel", barrel.tag);
		Assert.Same(barrel.GetComponent<Metal_Barrel_Script>().oilyBarrel, barrel.GetComponent<MeshFilter>().mesh);
	}

	[Fact]
	public void AnOilDropOverAPlatformLeavesNoPuddleAndOilFlows()
	{
		GameObject g = Level.Make("OilDrop", new Vector3(-6, 1.2f, 0));
		g.AddComponent<AudioSource>();
		g.AddComponent<Rigidbody>();
		Oil_Drop_Script drop = g.AddComponent<Oil_Drop_Script>();
		drop.oil = Host.Prefab(Level.Make("Puddle", Vector3.zero, "Oil"));
		drop.layerMasker = 1;
		Level.Make("Platform", new Vector3(-6, 0.5f, 0)).AddComponent<BoxCollider>();
		OilFlow flow = Level.Make("OilFall", Vector3.zero).AddComponent<OilFlow>();
		flow.oil = flow.gameObject.AddComponent<Renderer>();
		flow.flowSpeed = 1;
		Host.Frames(10);
		// With a platform between the drop and the ground, touching the ground leaves no puddle.
		Host.Trigger("Stay", g, level.ground);
		Assert.Null(GameObject.Find("Puddle"));
		// After the ten frames at flowSpeed 1 the oil texture has scrolled to -0.2 in y.
		Assert.Equal(-0.2f, flow.oil.material.mainTextureOffset.y, 3);
	}

	/// <summary>
	/// Adds a component and returns the object, so set-up can stay inline.
	/// </summary>
	static GameObject With<T>(GameObject g) where T : Component, new() { g.AddComponent<T>(); return g; }

	// TNT.
	[Fact]
	public void FireStartsTheCountdownThroughTheClockNumbersAndTheBlastBreaksTheBoulder()
	{
		GameObject g = Level.Make("TNT", new Vector3(-6, 0.5f, 0), "TNT");
		// The TNT sits on a stand, with a trigger collider and a hidden clock holding three number
		// textures.
		g.transform.parent = Level.Make("TNTStand", new Vector3(-6, 0, 0)).transform;
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<AudioSource>();
		tnt bomb = g.AddComponent<tnt>();
		bomb.countDownClock = With<Renderer>(Level.Make("Clock", Vector3.zero));
		bomb.countDownClock.renderer.enabled = false;
		bomb.clockNumbers = new Texture[] { new Texture(), new Texture(), new Texture() };
		bomb.countDownSound = Level.Clips(5);
		bomb.fuse = With<Renderer>(Level.Make("Fuse", Vector3.zero));
		bomb.fuse.AddComponent<FuseBurner>();
		bomb.tntFuseSource = bomb.fuse.AddComponent<AudioSource>();
		bomb.tntFuseSource.clip = new AudioClip(5);
		// A 3-second countdown with blast strength 5 and push (5, 5, 0).
		bomb.howLongItCountsDownBeforeExplosion = 3;
		bomb.blastStrength = 5;
		bomb.explodePower = new Vector3(5, 5, 0);
		bomb.explosionParticles = Host.Prefab(Level.Make("Explosion", Vector3.zero));
		bomb.brokenBoulders = Level.Make("BrokenBoulder", Vector3.zero);
		Level.Make("Chunk", Vector3.zero).AddComponent<Rigidbody>().transform.parent = bomb.brokenBoulders.transform;
		Host.Prefab(bomb.brokenBoulders);
		bomb.boulder = Level.Make("Boulder", new Vector3(-7, 1, 0));
		bomb.endLevelRock = Level.Make("FinalRock", Vector3.zero).AddComponent<FinalRockScript>();
		bomb.endLevelRock.rockStates = new Renderer[] { With<Renderer>(Level.Make("State0", Vector3.zero)).renderer, With<Renderer>(Level.Make("State1", Vector3.zero)).renderer };
		Burnable_Object_Script torch = Burnable("Torch", new Vector3(-5, 0.5f, 0));
		Host.Frame();
		torch.SendMessage("SetOnFire");

		// A burning torch staying in the trigger starts the countdown: the clock shows its last
		// number texture first and the fuse sound plays.
		Host.Trigger("Stay", torch.gameObject, g);
		Assert.True(bomb.countDownClock.renderer.enabled && bomb.tntFuseSource.isPlaying);
		Assert.Same(bomb.clockNumbers[2], bomb.countDownClock.renderer.material.mainTexture);
		// The numbers step down after 55 and then 50 frames, by which time the fuse texture has
		// burnt below 0.7.
		Host.Frames(55);
		Assert.Same(bomb.clockNumbers[1], bomb.countDownClock.renderer.material.mainTexture);
		Host.Frames(50);
		Assert.Same(bomb.clockNumbers[0], bomb.countDownClock.renderer.material.mainTexture);
		Assert.True(bomb.fuse.renderer.material.mainTextureOffset.y < 0.7f);
		// 55 frames later the TNT and boulder are gone, an explosion copy exists, the chunk is
		// thrown, Coaly gets -5 across, the camera shakes and the final rock shows its second
		// state.
		Host.Frames(55);
		Assert.True(g == null && bomb.boulder == null);
		Assert.NotNull(GameObject.Find("Explosion"));
		Assert.True(GameObject.Find("BrokenBoulder/Chunk").rigidbody.velocity.magnitude > 0);
		Assert.Equal(-5, level.player.rigidbody.velocity.x);
		Assert.Equal(Camera_Class.cameraState.shaking, level.camera.GetComponent<Camera_Class>().currentState);
		Assert.True(bomb.endLevelRock.rockStates[1].enabled);
	}

	// Bridges.
	[Fact]
	public void ABridgeLaysChunksAndRopesAndWaterOrFireOnOneChunkReachesThemAll()
	{
		// The bridge runs from (-10, 3) to its other end 5 units right.
		GameObject bridge = Level.Make("Bridge", new Vector3(-10, 3, 0));
		GameObject end = Level.Make("OtherEnd", Vector3.zero);
		end.transform.parent = bridge.transform;
		end.transform.localPosition = new Vector3(5, 0, 0);
		Bridge_Script script = bridge.AddComponent<Bridge_Script>();
		script.otherEnd = end;
		script.lineA = Level.Make("RopeA", Vector3.zero).AddComponent<LineRenderer>();
		script.lineB = Level.Make("RopeB", Vector3.zero).AddComponent<LineRenderer>();
		script.ropeSag = -0.5f;
		script.frontRopeZ = -0.5f;
		script.backRopeZ = 0.5f;
		GameObject chunk = Prefab("BridgeChunk", "WoodenBridge");
		chunk.AddComponent<WoodenBirdgeScript>().ps = chunk.AddComponent<ParticleSystem>();
		chunk.AddComponent<Burnable_Object_Script>();
		script.bridgeChunk = new GameObject[] { chunk };
		GameObject water = Prefab("Water", "Water");
		Host.Frame();
		// Four chunks are laid, the last at (-6, 3, 0).
		Burnable_Object_Script[] chunks = bridge.GetComponentsInChildren<Burnable_Object_Script>();
		Assert.Equal(4, chunks.Length);
		Assert.Equal(new Vector3(-6, 3, 0), chunks[3].transform.position);
		// Rope B's third point carries backRopeZ 0.5, and rope A's second the sag -0.5 and
		// frontRopeZ -0.5, in coordinates relative to the bridge.
		Assert.Equal(new Vector3(4, 0, 0.5f), script.lineB.GetPosition(2));
		Assert.Equal(new Vector3(2, -0.5f, -0.5f), script.lineA.GetPosition(1));

		// Lighting one chunk lights all four.
		chunks[0].SendMessage("SetOnFire");
		Assert.True(System.Array.TrueForAll(chunks, c => c.onFire));
		// A water tile at (-8, 3) touching chunk 2 puts every chunk out, wets it and starts its
		// particles; while wet, none can be lit.
		Water_tile_script tile = Object.Instantiate(water.AddComponent<Water_tile_script>(), new Vector3(-8, 3, 0), Quaternion.identity) as Water_tile_script;
		Host.Frame();
		Host.Trigger("Enter", chunks[2].gameObject, tile.gameObject);
		Host.Frame();
		Assert.True(System.Array.TrueForAll(chunks, c => !c.onFire && c.beingWet && c.GetComponent<ParticleSystem>().isPlaying));
		chunks[0].SendMessage("SetOnFire");
		Assert.False(chunks[0].onFire);
		// Turning the water off lets the next lighting reach every chunk again.
		tile.SendMessage("TurnOff");
		Host.Frame();
		chunks[0].SendMessage("SetOnFire");
		Assert.True(System.Array.TrueForAll(chunks, c => c.onFire));
	}

	// Rope.
	[Fact]
	public void SomethingBurningBurnsTheRopeThroughAndItsLoadDrops()
	{
		Rope_Script rope = Level.Make("Pulley", new Vector3(-12, 6, 0)).AddComponent<Rope_Script>();
		// The load point is 4 units below the pulley, and the rope box lands halfway, at y 4.
		rope.theLoad = Level.Make("LoadHere", new Vector3(-12, 2, 0));
		rope.boxOrBarrelGoesHere = With<Rigidbody>(Host.Prefab(Level.Make("Crate", Vector3.zero)));
		rope.ropeBox = Trigger("RopeBox", Vector3.zero);
		rope.ropeBox.AddComponent<LineRenderer>();
		rope.ropeBox.AddComponent<RopeBurnDetection>().pulley = rope.gameObject;
		rope.ropeB = Level.Make("RopeB", Vector3.zero).AddComponent<LineRenderer>();
		rope.ropeWidth = 0.1f;
		rope.burnSpeed = 1;
		rope.burnAcceleration = 1;
		Host.Frame();
		Rigidbody load = GameObject.Find("Crate").rigidbody;
		// The crate copy hangs kinematic and without gravity.
		Assert.True(load.isKinematic && !load.useGravity);
		Assert.Equal(new Vector3(-12, 4, 0), rope.ropeBox.transform.position);

		// Coaly touching the rope does nothing until he is on fire; then it burns through and the
		// crate falls.
		Host.Trigger("Enter", rope.ropeBox, level.player);
		Assert.True(load.isKinematic);
		level.player.SendMessage("SetOnFire");
		Host.Trigger("Enter", rope.ropeBox, level.player);
		Assert.True(!load.isKinematic && load.useGravity);
		// 150 frames later the rope script, rope B and the box's line are gone.
		Host.Frames(150);
		Assert.True(rope == null && rope.ropeB == null && rope.ropeBox.GetComponent<LineRenderer>() == null);
	}

	[Fact]
	public void ARopeBitLetsGoWhenWhatItHoldsIsGone()
	{
		GameObject bit = Level.Make("RopeBit", Vector3.zero);
		// A rope bit hinged to Held; two frames after Held is destroyed its hinge is removed.
		bit.AddComponent<HingeJoint>().connectedBody = Level.Make("Held", Vector3.zero).AddComponent<Rigidbody>();
		bit.AddComponent<RopeBit>();
		Host.Frame();
		Object.Destroy(GameObject.Find("Held"));
		Host.Frames(2);
		Assert.Null(bit.GetComponent<HingeJoint>());
	}

	// Carts.
	[Fact]
	public void TheLevelStartsWithCoalyInACartLaunchedWhenItHitsItsBuffer()
	{
		GameObject cart = Level.Make("EntryCart", new Vector3(-3, 0.5f, 0));
		cart.AddComponent<Rigidbody>();
		cart.AddComponent<ConstantForce>();
		EntryCartScript entry = cart.AddComponent<EntryCartScript>();
		entry.startVel = new Vector3(3, 0, 0);
		entry.launchVel = new Vector3(5, 2, 0);
		entry.endDrag = 2;
		GameObject entrance = Trigger("Entrance", new Vector3(-2, 0.5f, 0), "MinecartEntrance");
		// On the first frame the cart moves at startVel and Coaly rides at its x, without control.
		Host.Frame();
		Assert.False(level.controls.playerInControl);
		Assert.Equal(new Vector3(3, 0, 0), cart.rigidbody.velocity);
		Assert.Equal(-3, level.player.transform.position.x);
		// Leaving the entrance trigger makes it solid and puts the front eye on layer 14.
		Host.Trigger("Exit", cart, entrance);
		Assert.False(entrance.collider.isTrigger);
		Assert.Equal(14, GameObject.FindGameObjectWithTag("FrontEye").layer);

		// Hitting its buffer launches Coaly at launchVel, gives back control and removes the
		// cart's constant force and script.
		Host.Collide("Enter", cart, Level.Make("Buffer", Vector3.zero, "MinecartEntranceBuffer"), new Vector3(-1, 0, 0), Vector3.zero, Vector3.zero);
		Host.Frame();
		Assert.Equal(new Vector3(5, 2, 0), level.player.rigidbody.velocity);
		Assert.True(level.controls.playerInControl && cart.constantForce == null && entry == null);
	}

	[Fact]
	public void JumpingIntoTheEndCartTakesControlFliesTheCameraAndTheCartRollsOffWithCoaly()
	{
		GameObject cart = Level.Make("minecart", new Vector3(8, 0.5f, 0));
		cart.AddComponent<Rigidbody>();
		cart.AddComponent<ConstantForce>().enabled = false;
		CartScript rolling = cart.AddComponent<CartScript>();
		rolling.coalBurst = cart.AddComponent<ParticleSystem>();
		rolling.winSound = new AudioClip(3);
		JumpIntoCartScript jump = Trigger("CartTrigger", new Vector3(7, 1, 0)).AddComponent<JumpIntoCartScript>();
		jump.forceMultiplier = 10;
		jump.cameraTarget = Level.Make("CameraTarget", new Vector3(8, 3, -6)).transform;
		jump.timeToPan = 0.5f;
		Host.Frame();
		level.player.transform.position = new Vector3(6, 1.5f, 0);
		// Entering the cart trigger takes control and sets Coaly's velocity to (-0.4, 0.2, 0); 30
		// frames bring the camera to its target.
		Host.Trigger("Enter", jump.gameObject, level.player);
		Assert.False(level.controls.playerInControl);
		Assert.Equal(new Vector3(-0.4f, 0.2f, 0), level.player.rigidbody.velocity);
		Host.Frames(30);
		Assert.Equal(new Vector3(8, 3, -6), level.camera.transform.position);

		// Coaly landing in the cart plays winSound on the sound board, turns on the cart's force
		// and bursts coal, with the front eye back on layer 0.
		Host.Collide("Enter", cart, level.player, Vector3.up, Vector3.zero, Vector3.zero);
		Assert.Same(rolling.winSound, level.soundBoard.audio.clip);
		Assert.True(level.soundBoard.audio.isPlaying && cart.constantForce.enabled && rolling.coalBurst.isPlaying);
		Assert.Equal(0, GameObject.FindGameObjectWithTag("FrontEye").layer);
		// Coaly then moves with the cart.
		cart.transform.position = new Vector3(12, 0.5f, 0);
		Host.Frame();
		Assert.Equal(12, level.player.transform.position.x);
	}

	[Fact]
	public void TracksScroll()
	{
		TrackScript track = Level.Make("Track", Vector3.zero).AddComponent<TrackScript>();
		track.speed = -1;
		track.end = Level.Make("TrackEnd", new Vector3(-1, 0, 0)).transform;
		// At speed -1 the track moves 0.98 in 49 frames, 0.02 a frame; two frames later it has
		// passed its end at -1 and stands at -0.02.
		Host.Frames(49);
		Assert.Equal(-0.98f, track.transform.position.x, 3);
		Host.Frames(2);
		Assert.Equal(-0.02f, track.transform.position.x, 3);
	}

	// Tutorials.
	[Fact]
	public void EnteringATutorialAreaShowsItsCardAndPausesUntilAClickAndLeavingRemovesIt()
	{
		// The card stays hidden until Coaly enters its area; then time stops until a click.
		NewTutorialScriot card = Trigger("TutorialArea", new Vector3(-2, 0.5f, 0)).AddComponent<NewTutorialScriot>();
		card.tutMessage = Make<GUIText>("Card");
		card.tutMessage.enabled = false;
		card.tutTime = 0.5f;
		tutorialMessage hand = Trigger("HandArea", new Vector3(2, 0.5f, 0)).AddComponent<tutorialMessage>();
		hand.thisTut = tutorialMessage.tutorialTypes.jump;
		hand.linkedImage = With<TrailRenderer>(Level.Make("Hand", Vector3.zero));
		hand.linkedImage.renderer.enabled = false;
		hand.frames = new Texture[] { new Texture(), new Texture() };
		hand.stageLength = new float[] { 0.2f, 0.5f, 1 };
		hand.imageDistanceInFront = -1;
		hand.handMoveSpeed = 1;
		hand.trailTime = 0.5f;
		Host.Frame();

		Host.Trigger("Enter", card.gameObject, level.player);
		Assert.True(card.tutMessage.enabled);
		Assert.Equal(0, Time.timeScale);
		Click(600, 100);
		Assert.Equal(1, Time.timeScale);
		// 30 frames later the card hides and its collider is removed.
		Host.Frames(30);
		Assert.False(card.tutMessage.enabled);
		Assert.Null(card.collider);
		Time.timeScale = 0;
		Click(600, 100);
		Assert.Equal(0, Time.timeScale); // a dismissed card no longer unpauses
		Time.timeScale = 1;

		// The jump hand shows when Coaly enters; a rock entering does not move it.
		Host.Trigger("Enter", hand.gameObject, level.player);
		Assert.True(hand.linkedImage.renderer.enabled);
		GameObject rock = Level.Make("Rock", new Vector3(10, 0.5f, 0));
		rock.AddComponent<BoxCollider>();
		Host.Trigger("Enter", hand.gameObject, rock); // the hand keeps to Coaly
		// After 15 frames the trail time is trailTime 0.5 and the hand lies between x 0.05 and 1.
		Host.Frames(15);
		Assert.Equal(0.5f, hand.linkedImage.GetComponent<TrailRenderer>().time);
		Assert.InRange(hand.linkedImage.transform.position.x, 0.05f, 1);
		// Coaly leaving removes the area and its hand.
		Host.Trigger("Exit", hand.gameObject, level.player);
		Host.Frame();
		Assert.True(hand == null && hand.linkedImage == null);
	}

	[Fact]
	public void TheTutorialTextsAreSetAndCardsAndTheTimerAreSizedForTheScreen()
	{
		GUIText a = Make<GUIText>("A"), b = Make<GUIText>("B"), b2 = Make<GUIText>("B2"), d = Make<GUIText>("D");
		a.gameObject.AddComponent<TutorialtextAScript>();
		b.gameObject.AddComponent<TutorialtextBScript>();
		b2.gameObject.AddComponent<TutorialTextB>();
		d.gameObject.AddComponent<TutorialTextD>();
		GameObject sized = Level.Make("Card", Vector3.zero);
		sized.transform.localScale = new Vector3(0.3f, 1, 1);
		sized.AddComponent<TutorialCardSizer>();
		PlaceTimer timer = Level.Make("Timer", new Vector3(0.5f, 0.9f, 0)).AddComponent<PlaceTimer>();
		timer.clockUI = Make<GUITexture>("Clock");
		timer.clockPlacement = new Vector2(-50, -50);
		timer.clockSize = new Vector2(100, 100);
		Host.Frame();
		// Each text script sets its fixed text on start.
		Assert.Equal("HOLD\nTO ROLL", a.text);
		Assert.Equal("DRAG FROM\nCOALY TO\nJUMP", b.text);
		Assert.Equal("HOLD AFTER\nJUMPING FOR\nMID-AIR CONTROL", b2.text);
		Assert.Equal("YOU CAN\nBLOCK VALVES\nWITH BARRELS", d.text);
		// The card's y scale of 0.4 equals its x scale of 0.3 times 800/600.
		Assert.Equal(0.4f, sized.transform.localScale.y, 4);
		Assert.Equal(new Rect(-50, 190, 100, 100), timer.clockUI.pixelInset);
	}

	// Level dressing.
	[Fact]
	public void WallTilesGetRandomMeshesAndBecomeGroundAndRocksAreScattered()
	{
		GameObject left = With<MeshFilter>(Level.Make("Tile", Vector3.zero, "wallLeft")), right = With<MeshFilter>(Level.Make("Tile", Vector3.zero, "wallRight"));
		TileRandomiser tiles = Level.Make("Tiles", Vector3.zero).AddComponent<TileRandomiser>();
		tiles.wallLeft.Add(new Mesh());
		tiles.wallRight.Add(new Mesh());
		WallRockRandomiser rocks = Level.Make("Wall", new Vector3(0, 10, 5)).AddComponent<WallRockRandomiser>();
		// Exactly three rocks are placed.
		rocks.minNumberPerWall = rocks.maxNumberPerWall = 3;
		rocks.possibleRocks = new Mesh[] { new Mesh() };
		rocks.maxDistanceAwayFromCentre = new Vector2(2, 1);
		rocks.zAwayFromWallToPlace = -0.5f;
		rocks.blankTile = With<MeshFilter>(Host.Prefab(Level.Make("Rock", Vector3.zero)));
		Host.Frame();
		Assert.True(left.tag == "Ground" && right.tag == "Ground");
		Assert.Same(tiles.wallLeft[0], left.GetComponent<MeshFilter>().mesh);
		Assert.Same(tiles.wallRight[0], right.GetComponent<MeshFilter>().mesh);
		MeshFilter[] placed = System.Array.FindAll((MeshFilter[])Object.FindObjectsOfType(typeof(MeshFilter)), m => m.name == "Rock");
		Assert.Equal(3, placed.Length);
		// Each rock lies within (2, 1) of the wall's (0, 10), at z 5 - 0.5.
		foreach (MeshFilter rock in placed)
		{
			Assert.Same(rocks.possibleRocks[0], rock.mesh);
			Assert.InRange(rock.transform.position.x, -2, 2);
			Assert.InRange(rock.transform.position.y, 9, 11);
			Assert.Equal(4.5f, rock.transform.position.z);
		}
		// The sound board plays one of its normal tracks.
		Assert.Contains(level.soundBoard.audio.clip, level.soundBoard.GetComponent<SoundBoard>().normalMusic);
		Assert.True(level.soundBoard.audio.isPlaying);
	}

	[Fact]
	public void CoalyPushesBarrelsWhichSettleOntoButtons()
	{
		GameObject barrel = Level.Make("Barrel", new Vector3(1, 0.5f, 0), "MetalBarrel");
		barrel.AddComponent<Rigidbody>();
		PlayerPushAidScript push = barrel.AddComponent<PlayerPushAidScript>();
		push.audioSource = barrel.AddComponent<AudioSource>();
		push.forceOnPush = new Vector3(10, 0, 0);
		push.maxHeightUnderCoaly = 1;
		push.normalDrag = 0.5f;
		push.dragWhileOnButton = 5;
		push.lockSpeed = 0.5f;
		push.howLongSinceTouchedByPlayerTime = 0.1f;
		GameObject button = Level.Make("ButtonBottom", new Vector3(1.6f, 0, 0), "ButtonBottom");
		Host.Frame();
		// Coaly pushing the barrel gives it 0.2 across.
		Host.Collide("Enter", barrel, level.player, new Vector3(1, 0, 0), Vector3.zero, Vector3.zero);
		Host.Collide("Stay", barrel, level.player, new Vector3(1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.Equal(0.2f, barrel.rigidbody.velocity.x, 3);
		// Settled on a button bottom and no longer pushed, its drag becomes dragWhileOnButton 5;
		// ten frames later a stay moves it from x 1 to 1.3, toward the button at 1.6.
		Host.Collide("Enter", barrel, button, Vector3.up, Vector3.zero, Vector3.zero);
		Host.Collide("Exit", barrel, level.player, new Vector3(1, 0, 0), Vector3.zero, Vector3.zero);
		Assert.Equal(5, barrel.rigidbody.drag);
		Host.Frames(10);
		Host.Collide("Stay", barrel, button, Vector3.up, Vector3.zero, Vector3.zero);
		Assert.Equal(1.3f, barrel.transform.position.x, 3);
	}

	[Fact]
	public void ThingsGoAfterTheirTimeAndADoorDropsWhenItsFrameTurnsSolid()
	{
		DestroySoon soon = Level.Make("Smoke", Vector3.zero).AddComponent<DestroySoon>();
		soon.destroyTime = 0.5f;
		GameObject frame = Trigger("DoorFrame", new Vector3(-8, 2, 0));
		GameObject door = Level.Make("Door", new Vector3(-8, 2, 0));
		door.transform.parent = frame.transform;
		door.AddComponent<BoxCollider>();
		door.AddComponent<Rigidbody>();
		door.AddComponent<DoorDropScript>();
		// After 20 frames the smoke, with destroyTime 0.5, remains and the door hangs without
		// gravity.
		Host.Frames(20);
		Assert.True(soon != null);
		Assert.False(door.rigidbody.useGravity);
		// Making the frame solid drops the door within 10 frames and removes its script; the smoke
		// is gone by then.
		frame.collider.isTrigger = false;
		Host.Frames(10);
		Assert.True(soon == null);
		Assert.True(door.rigidbody.useGravity && door.GetComponent<DoorDropScript>() == null);
	}
}
