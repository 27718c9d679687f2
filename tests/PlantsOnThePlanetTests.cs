/*
 * Drives the plant game's scene objects through frames and checks growth, meshing, animation, the
 * plant editor's save round trip and planet-wide status. Each test builds the three recycling
 * pools with Pools. It then grows plants either through a RootSpreader on a planet or directly
 * with Grow, and advances time with the base class's Frames. PlanetStatus.PlantRoots and
 * NGUISpriteFadeOutWithPlanetHealth.ShowTutorial are static, so the constructor and Dispose reset
 * them so no test sees another's plants or tutorial flag. Helpers such as Vertices, BranchObjects
 * and Near turn plant structure into numbers the assertions compare.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class PlantsOnThePlanetTests : PlantSceneTest
{
	/// <summary>
	/// Pool names shared by the RecyclingCentre objects Pools creates and by every lookup through
	/// Active, Grow and RootSpreader.rootRCName, so they must match everywhere.
	/// </summary>
	const string Roots = "RC_PlantBudRootsMeshed", Leaves = "RC_PlantLeaf_01_Maple", Flowers = "RC_PlantBudFlower_01_Simple";
	/// <summary>
	/// Kept by Pools so the mesh test can check that the renderer works on its own copy rather than
	/// this shared material.
	/// </summary>
	Material stemMaterial;

	public PlantsOnThePlanetTests()
	{
		// The plant list is static, so it is emptied here and again in Dispose.
		PlanetStatus.PlantRoots.Clear();
	}

	public override void Dispose()
	{
		PlanetStatus.PlantRoots.Clear();
		// Some tests switch the static tutorial flag off; it is put back to true before the next
		// test.
		NGUISpriteFadeOutWithPlanetHealth.ShowTutorial = true;
		base.Dispose();
	}

	/// <summary>
	/// Makes an object kept as a prefab and a RecyclingCentre pool named pool that builds copies of
	/// it. build is only the initial build order, not a cap: the spreader test draws twenty leaves
	/// from a pool built with four.
	/// </summary>
	static GameObject Prefab<T>(string pool, int build) where T : Component
	{
		GameObject prefab = new GameObject(pool + " Prefab");
		Host.KeepAsPrefab(prefab);
		RecyclingCentre centre = Add<RecyclingCentre>(pool);
		centre.initialBuildOrder = build;
		centre.prefabToBuild = prefab.AddComponent<RecycleableItem>();
		prefab.AddComponent<T>();
		return prefab;
	}

	/// <summary>The game's three plant pools, built from prefabs as its scene holds them.</summary>
	void Pools(int roots = 2)
	{
		// Outer flower sprites are expected on this layer in the life-and-health test.
		LayerMask.DefineLayer("Flowers", 9);
		// The root prefab owns the branch instantiator child that builds the stem mesh; its
		// material is remembered in stemMaterial for later comparison.
		GameObject root = Prefab<PlantRootMeshed>(Roots, roots);
		PlantBranchInstantiator branches = Add<PlantBranchInstantiator>("Branches", root.transform);
		branches.material = stemMaterial = new Material { name = "Stem" };
		root.GetComponent<PlantRootMeshed>().plantBranchInstantiator = branches;

		// The leaf prefab gets one sprite, a collider transform and a twister, the parts the
		// health and twist assertions read back.
		PlantBudLeaf leaf = Prefab<PlantBudLeaf>(Leaves, 4).GetComponent<PlantBudLeaf>();
		leaf.leafSprites = new[] { Add<SpriteRelativeScaler>("Sprite", leaf.transform) };
		leaf.colliderTransform = Add<SphereCollider>("Collider", leaf.transform).transform;
		PlantBitTwister twister = Add<PlantBitTwister>("Stalk", leaf.transform);
		twister.theTransform = twister.transform;
		leaf.twisters.Add(twister);

		// The flower prefab gets inner, outer and glow sprites and a sphere collider, which
		// maturity and scale drive.
		PlantBudFlower flower = Prefab<PlantBudFlower>(Flowers, 2).GetComponent<PlantBudFlower>();
		flower.flowerInnerSprite = Add<SpriteRelativeScaler>("Inner", flower.transform);
		flower.flowerOuterSprite = Add<SpriteRelativeScaler>("Outer", flower.transform);
		flower.flowerGlowSprite = Add<SpriteRelativeScaler>("Glow", flower.transform);
		flower.mySphereCollider = flower.gameObject.AddComponent<SphereCollider>();
	}

	/// <summary>A spreader of the bundled design at a planet's centre.</summary>
	static RootSpreader Planet(Vector3 at, int plants)
	{
		// The spreader sits at the planet's centre as its child, and each plant it starts is
		// expected to become the spreader's child.
		PlanetStatus planet = Add<PlanetStatus>("Planet");
		planet.transform.position = at;
		RootSpreader spreader = Add<RootSpreader>("Spreader", planet.transform);
		spreader.transform.localPosition = Vector3.zero;
		spreader.plantNames = new[] { "Basic" };
		spreader.rootRCName = Roots;
		spreader.numRoots = plants;
		return spreader;
	}

	/// <summary>
	/// Takes a root from the pool with the given seed, placed at at and turned turn degrees about
	/// z, then initialises it with design; the same seed is expected to repeat a plant exactly.
	/// </summary>
	static PlantRootMeshed Grow(PlantProperties design, int seed, Vector3 at = default(Vector3), float turn = 0f)
	{
		PlantRootMeshed root = RecyclingCentre.CreateNew(Roots, at, Quaternion.Euler(0, 0, turn), seed).GetComponent<PlantRootMeshed>();
		root.Init(design, root, 0f, 1f);
		return root;
	}

	static int Active(string pool)
	{
		return RecyclingCentre.FindRecyclingCentre(pool).NumberActive;
	}

	static int Vertices(PlantRoot root)
	{
		// Expected vertex count of the stem mesh is three per node over every stem, so a single
		// twelve-node stem gives 36.
		return 3 * root.AllStemsFlattened.Sum(s => s.Nodes.Count);
	}

	static tk2dSprite Sprite(Component scaler)
	{
		return scaler.GetComponent<tk2dSprite>();
	}

	static int BranchObjects(PlantRootMeshed root)
	{
		// Counts per-stem branch children by name; tests expect one per stem while built and none
		// after shutdown.
		return root.plantBranchInstantiator.transform.Cast<Transform>().Count(t => t.name.StartsWith("Branch Instance"));
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f)
	{
		// Vectors match when their difference is shorter than within, 0.001 by default.
		Assert.True((expected - actual).magnitude < within, expected + " vs " + actual);
	}

	// Job 9, growing plants

	[Fact]
	public void SpreaderStartsPlantsOfItsDesignRoundItsCircle()
	{
		Pools();
		// Four plants of the Basic design on a circle of radius 2 around (2, -3, 0).
		RootSpreader spreader = Planet(new Vector3(2, -3, 0), 4);
		spreader.radius = 2;
		Frames(1);
		spreader.SendMessage("SpreadEm");
		Frames(60);

		Assert.Equal(4, PlanetStatus.PlantRoots.Count);
		// The Basic design is expected to give five leaves per plant, twenty in all.
		Assert.Equal(4 * 5, Active(Leaves));
		foreach (PlantRootMeshed root in PlanetStatus.PlantRoots)
		{
			Assert.Same(PlantDatabase.PropertiesByName["Basic"], root.ThePlantProperties);
			Assert.Same(spreader.transform, root.transform.parent);
			Vector3 outward = root.transform.position - spreader.transform.position;
			Assert.Equal(2f, outward.magnitude, 3);
			// Each plant's up axis must point away from the spreader in the xy plane, to within a
			// cosine of 0.999.
			Assert.True(Vector3.Dot(root.transform.up, new Vector3(outward.x, outward.y, 0).normalized) > 0.999f);
			// Each plant is expected to carry one flower per stem, up to two.
			Assert.Equal(Mathf.Min(2, root.AllStemsFlattened.Count), root.ActiveFlowers.Count);
			Assert.Equal(Vertices(root), root.plantBranchInstantiator.GetComponent<MeshFilter>().mesh.vertexCount);
			Assert.InRange(root.plantBranchInstantiator.transform.localScale.x, 0.03f, 0.15f);
		}
	}

	[Fact]
	public void StemsFollowTheirBuilderVersionAndASeedRepeatsAPlant()
	{
		Pools();
		Frames(1);
		// With no offshoots and depth 10 the lone stem has 12 nodes. Its single flower sits on the
		// last node, and leafiness 3 draws three leaves.
		PlantRootMeshed lone = Grow(new PlantProperties { ChanceOfShoot = new[] { 0f }, MaxBudDepth = 10, leafiness = 3, maxFlowers = 5 }, 1);
		Assert.Equal(12, lone.MyStem.Nodes.Count);
		Near(lone.MyStem.Nodes.Last().Position, lone.ActiveFlowers.Single().transform.localPosition);
		Assert.Equal(3, Active(Leaves));

		// Every node shoots at order 1 and depth 6, so the main stem comes first and is followed
		// by one offshoot at each depth from 1 to 6, each ending in a flower.
		PlantRootMeshed bushy = Grow(new PlantProperties { ChanceOfShoot = new[] { 1f }, MaxBudOrder = 1, MaxBudDepth = 6, maxFlowers = 7 }, 2);
		Assert.Equal(7, bushy.AllStemsFlattened.Count);
		Assert.Same(bushy.MyStem, bushy.AllStemsFlattened[0]);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, bushy.AllStemsFlattened.Skip(1).Select(s => s.Nodes[0].Depth));
		Assert.Equal(7, bushy.ActiveFlowers.Count);

		// With both accumulation bounds at 0.5, version 2 is expected to branch at nodes 2, 5 and
		// 8 of a ten-node main stem. Each offshoot keeps the nodes left after its branch point: 10
		// - 2 = 8, 10 - 5 = 5 and 10 - 8 = 2.
		PlantRootMeshed accumulated = Grow(new PlantProperties { BuildRoutineVersion = 2, OffshootAccumMin = 0.5f, OffshootAccumMax = 0.5f, MaxBudOrder = 1, MaxBudDepth = 9 }, 3);
		Assert.Equal(new[] { 10, 8, 5, 2 }, accumulated.AllStemsFlattened.Select(s => s.Nodes.Count));
		Assert.Equal(new[] { 2, 5, 8 }, Enumerable.Range(0, 10).Where(i => accumulated.MyStem.Nodes[i].SubStems.Count == 1));

		PlantProperties basic = PlantDatabase.PropertiesByName["Basic"];
		// Fingerprint of a plant: every node position followed by the local rotations of its
		// active buds. Seed 77 twice must match and seed 78 must differ.
		Func<PlantRoot, string> shape = r => string.Join(";", r.AllStemsFlattened.SelectMany(s => s.Nodes).Select(n => n.Position))
			+ string.Join(";", r.GetComponentsInChildren<PlantBudDetail>(false).Select(d => d.transform.localRotation.eulerAngles));
		string first = shape(Grow(basic, 77));
		Assert.Equal(first, shape(Grow(basic, 77)));
		Assert.NotEqual(first, shape(Grow(basic, 78)));
	}

	[Fact]
	public void MeshIsBuiltOnceAndShuttingDownReturnsDetailsAndClearsItEvenMidBuild()
	{
		// A single pooled root lets the test check that later Grow calls reuse the same object.
		Pools(1);
		Frames(1);
		PlantProperties basic = PlantDatabase.PropertiesByName["Basic"];
		PlantRootMeshed root = Grow(basic, 5);
		// The mesh is not built during Grow; one frame later the instantiator reports it built.
		Assert.False(root.plantBranchInstantiator.IsInstantiated);
		Frames(1);
		Assert.True(root.plantBranchInstantiator.IsInstantiated);
		MeshFilter filter = root.plantBranchInstantiator.GetComponent<MeshFilter>();
		Assert.Equal(Vertices(root), filter.mesh.vertexCount);
		Assert.All(filter.mesh.colors, c => Assert.Equal(basic.colourStemThick, c));
		Assert.Equal(root.AllStemsFlattened.Count, BranchObjects(root));
		// The renderer's material must be an instance separate from stemMaterial, and the same
		// instance is expected to survive reuse.
		Material copy = root.plantBranchInstantiator.renderer.material;
		Assert.NotSame(stemMaterial, copy);

		// Shutting down clears the mesh, removes the branch children and returns every leaf and
		// flower to its pool.
		root.MyRecycleableItem.ShutDownRecycleable();
		Frames(1);
		Assert.Null(filter.mesh);
		Assert.Equal(0, BranchObjects(root));
		Assert.Equal(0, Active(Leaves) + Active(Flowers));

		Assert.Same(root, Grow(basic, 6));
		// Shutting down before any frame has run, while the mesh build is still pending, must
		// still return every detail at once.
		root.MyRecycleableItem.ShutDownRecycleable();
		Assert.Equal(0, Active(Leaves) + Active(Flowers));
		Assert.Same(root, Grow(basic, 7));
		Frames(2);
		// After the interrupted build, the next build must reuse the one MeshFilter and the
		// material copy instead of adding new ones.
		Assert.Single(root.plantBranchInstantiator.GetComponents<MeshFilter>());
		Assert.Same(copy, root.plantBranchInstantiator.renderer.material);
		Assert.Equal(root.AllStemsFlattened.Count, BranchObjects(root));
		Assert.Equal(Vertices(root), filter.mesh.vertexCount);
	}

	[Fact]
	public void LifeHealthAndTwistReachTheMeshLeavesAndFlowers()
	{
		Pools();
		Frames(1);
		// The root sits at z = -2 so the collider check below can show the flower collider centre
		// lands at world z = 0. A hue range of 0 keeps the leaf colour exactly the one given.
		PlantRootMeshed root = Grow(new PlantProperties { leafiness = 1, maxFlowers = 1, sizeLeaf = 2, sizeFlower = 1.5f, colourLeaf = new Color(0.2f, 0.6f, 0.4f), colourLeafHueRange = 0 }, 9, new Vector3(0, 0, -2));
		Frames(1);
		PlantBudLeaf leaf = root.GetComponentInChildren<PlantBudLeaf>();
		PlantBudFlower flower = root.ActiveFlowers[0];
		// Scale 0.85 and health 0.25 must reach the branch scale, the shader's _Health value, the
		// leaf size and the leaf colour.
		root.TargetPlantScale = 0.85f;
		root.TargetPlantHealth = 0.25f;
		root.RefreshNonAnimated();
		root.RefreshNonAnimated();

		Near(Vector3.one * 0.85f, root.plantBranchInstantiator.transform.localScale);
		Material material = root.plantBranchInstantiator.renderer.material;
		Assert.Equal(0.25f, material.GetFloat("_Health"));
		// Expected leaf scale: sizeLeaf 2 times the log of a lerp from 1 to 2.71828, taken by how
		// far 0.85 lies between the leaf's LifeStart and 1. A leaf at full life comes out at about
		// 2.
		float leafScale = 2 * Mathf.Log(Mathf.Lerp(1, 2.71828f, Mathf.InverseLerp(leaf.LifeStart, 1, 0.85f)));
		Near(Vector3.one * leafScale, Sprite(leaf.leafSprites[0]).scale);
		Near(Vector3.one * leafScale, leaf.colliderTransform.localScale);
		// Leaf colour blends from DRIED_COLOUR toward the design colour by 0.3 + 0.7 × health,
		// here 0.475.
		Color dried = Color.Lerp(PlantBudDetail.DRIED_COLOUR, new Color(0.2f, 0.6f, 0.4f), 0.3f + 0.7f * 0.25f);
		Color leafColour = Sprite(leaf.leafSprites[0]).color;
		Near(new Vector3(dried.r, dried.g, dried.b), new Vector3(leafColour.r, leafColour.g, leafColour.b));
		// An unripe flower has a zero inner sprite and an inactive glow, and its outer sprite sits
		// on layer 9.
		Assert.Equal(0f, Sprite(flower.flowerInnerSprite).scale.x);
		Assert.False(flower.flowerGlowSprite.gameObject.activeSelf);
		Assert.Equal(9, flower.flowerOuterSprite.gameObject.layer);

		// At full maturity the inner sprite reaches sizeFlower 1.5 and the collider radius is half
		// that, 0.75.
		flower.Maturity = 1;
		root.RefreshNonAnimated();
		Near(Vector3.one * 1.5f, Sprite(flower.flowerInnerSprite).scale);
		Assert.Equal(0.75f, flower.mySphereCollider.radius, 4);
		Assert.Equal(0f, (flower.transform.position + flower.transform.TransformDirection(flower.mySphereCollider.center)).z, 4);
		float smallest = 2f;
		// Sixty animated frames must switch the glow on and pulse its scale down to between 1.2
		// and 1.25.
		for (int i = 0; i < 60; i++)
		{
			Frames(1);
			root.Animate();
			smallest = Mathf.Min(smallest, Sprite(flower.flowerGlowSprite).scale.x);
		}
		Assert.True(flower.flowerGlowSprite.gameObject.activeSelf);
		Assert.InRange(smallest, 1.2f - 1e-3f, 1.25f);
		PlantBitTwister twister = leaf.twisters[0];
		// DeltaAngle turns the stored 0–360 z angle into a signed one, which must match a
		// smoothstep between -3 and 3 degrees.
		Assert.Equal(Mathf.SmoothStep(-3, 3, 1f + 1f / 120 - 62f / 120), Mathf.DeltaAngle(0, twister.transform.localEulerAngles.z), 2);

		// SpecialTwist goes straight to the material's _TwistBase. A zero target scale then hides
		// the inner flower sprite and zeroes the leaf collider.
		root.SpecialTwist = -1;
		root.Animate();
		Assert.Equal(-1f, material.GetFloat("_TwistBase"));
		root.TargetPlantScale = 0;
		root.RefreshNonAnimated();
		Assert.False(flower.flowerInnerSprite.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, leaf.colliderTransform.localScale);
	}

	[Fact]
	public void EatenPlantShrinksAndTiltsAwayAndUpchuckedComesBack()
	{
		Pools();
		Frames(1);
		// A default design at (0, 3, 0), turned 10 degrees, is eaten toward (4, 0, 0).
		PlantRootMeshed root = Grow(new PlantProperties(), 4, new Vector3(0, 3, 0), 10);
		Frames(1);
		root.TargetPlantScale = 1;
		root.RefreshNonAnimated();
		root.StartEat();
		root.EatLocation = new Vector3(4, 0, 0);

		// calls counts AnimateEating calls until it reports done. The eat takes 40 or 41 calls and
		// ends at EatLocation, tilted to 70 degrees (60 past the start) and shrunk below 0.2.
		int calls = 1;
		for (; !root.AnimateEating(); calls++)
			Frames(1);
		Assert.InRange(calls, 40, 41);
		Near(root.EatLocation, root.transform.position);
		Assert.Equal(70f, root.transform.eulerAngles.z, 2);
		Assert.True(root.plantBranchInstantiator.transform.localScale.x < 0.2f);

		// Upchucking takes just as long and goes back to the start position, the 10-degree turn
		// and nearly full size.
		root.IsBeingEaten = false;
		root.IsBeingUpchucked = true;
		for (calls = 1; !root.AnimateUpchuck(); calls++)
			Frames(1);
		Assert.InRange(calls, 40, 41);
		Near(new Vector3(0, 3, 0), root.transform.position);
		Assert.Equal(10f, root.transform.eulerAngles.z, 2);
		Assert.True(root.plantBranchInstantiator.transform.localScale.x > 0.8f);
	}

	[Fact]
	public void PlantMakerRebuildsItsSampleAndCarriesEveryDesignFieldBothWays()
	{
		InTempFolder();
		PlantProperties odd = PlantProperties.NewPlant();
		int n = 0;
		// Gives every public field a value unlike its default, by type, numbered n in field order:
		// n + 0.5 for floats, n for ints, true, "Odd" + n, a colour with red n / 100, {0.25, n}
		// for float arrays and an enum's second value. Other types keep what NewPlant set.
		foreach (FieldInfo field in typeof(PlantProperties).GetFields())
		{
			Type type = field.FieldType;
			n++;
			field.SetValue(odd, type == typeof(float) ? n + 0.5f : type == typeof(int) ? n : type == typeof(bool) ? true
				: type == typeof(string) ? "Odd" + n : type == typeof(Color) ? new Color(n / 100f, 0.5f, 0.25f, 0.75f)
				: type == typeof(float[]) ? new[] { 0.25f, n } : type.IsEnum ? Enum.GetValues(type).GetValue(1) : field.GetValue(odd));
		}
		odd.SaveAsCustomPlant();

		Pools();
		// The copier is named after the custom design, skips rebuilding a sample and saves it; the
		// nameless maker builds a sample of a new design.
		PlantDefaultMaker copier = Add<PlantDefaultMaker>("Copier");
		copier.plantName = odd.plantName;
		copier.rebuildSample = false;
		copier.saveIt = true;
		PlantDefaultMaker maker = Add<PlantDefaultMaker>("Maker");
		Frames(1);

		// The saved XML is compared with the design by serialising both to text, so every field
		// must survive the round trip.
		XmlSerializer xml = new XmlSerializer(typeof(PlantProperties));
		Func<PlantProperties, string> text = p => { StringWriter w = new StringWriter(); xml.Serialize(w, p); return w.ToString(); };
		using (StreamReader saved = new StreamReader(Path.Combine("Assets", "Resources", "DefaultPlants", odd.plantName + ".xml")))
			Assert.Equal(text(odd), text((PlantProperties)xml.Deserialize(saved)));
		// With the temp data folder gone, reloading must still find the design under its name with
		// the same guid, now read from the saved default.
		Directory.Delete(Path.Combine(temp, "data"), true);
		ReloadPlantDatabase();
		Assert.Equal(odd.guid, PlantDatabase.PropertiesByName[odd.plantName].guid);

		Assert.NotEqual(Guid.Empty, maker.guid);
		// The maker's sample is the only active root. It is the maker's child, carries the maker's
		// guid and grows to full scale within 240 frames.
		PlantRoot sample = RecyclingCentre.FindRecyclingCentre(Roots).Active.Single().GetComponent<PlantRoot>();
		Assert.Same(maker.transform, sample.transform.parent);
		Assert.Equal(maker.guid, sample.ThePlantProperties.guid);
		Frames(240);
		Assert.True(sample.transform.localScale.x > 0.99f);

		// Asking for a rebuild replaces the sample with another root and deactivates the old one.
		maker.rebuildSample = true;
		Frames(1);
		PlantRoot second = RecyclingCentre.FindRecyclingCentre(Roots).Active.Single().GetComponent<PlantRoot>();
		Assert.NotSame(sample, second);
		Assert.False(sample.gameObject.activeSelf);
	}

	[Fact]
	public void LeavesAndFlowersSitOnTheStemAsItGrows()
	{
		Pools();
		Frames(1);
		// With no offshoots and no twist, the single flower must stay on the stem's last node in
		// world space at half scale.
		PlantRootMeshed root = Grow(new PlantProperties { ChanceOfShoot = new[] { 0f }, MaxBudDepth = 10, twistAmount = 0, maxFlowers = 1 }, 1);
		Frames(1);
		root.TargetPlantScale = 0.5f;
		root.RefreshNonAnimated();
		Near(root.plantBranchInstantiator.transform.TransformPoint(root.MyStem.Nodes.Last().Position), root.ActiveFlowers[0].transform.position);
	}

	[Fact]
	public void WhiteDesignGrowsWhiteLeaves()
	{
		Pools();
		Frames(1);
		PlantRootMeshed root = Grow(PlantDatabase.PropertiesByName["Basic"], 8);
		// Basic's leaves are expected to come out pure white.
		Assert.Equal(Color.white, Sprite(root.GetComponentInChildren<PlantBudLeaf>().leafSprites[0]).color);
	}

	[Fact]
	public void OppositeCurveOffshootsTurnAgainstTheCurl()
	{
		Pools();
		Frames(1);
		PlantProperties design = new PlantProperties { offshootAngleType = OffshootAngleType.OppositeCurve, ChanceOfShoot = new[] { 1f }, OffshootAccumMin = 0.5f, OffshootAccumMax = 0.5f, MaxBudOrder = 1, MaxBudDepth = 6 };
		for (int seed = 1; seed <= 12; seed++)
		{
			// Integer division gives version 1 for seeds 1 to 6 and version 2 for seeds 7 to 12,
			// so both builders are covered.
			design.BuildRoutineVersion = 1 + seed / 7;
			PlantStem stem = Grow(design, seed).MyStem;
			Assert.Contains(stem.Nodes, n => n.SubStems.Count > 0);
			// Curl is the signed z turn of the main stem's first node; every offshoot must turn
			// from its parent node the other way.
			float curl = Mathf.DeltaAngle(0, stem.Nodes[0].RotationRate.eulerAngles.z);
			foreach (PlantStemNode node in stem.Nodes.Where(n => n.SubStems.Count > 0))
				Assert.NotEqual(Mathf.Sign(curl), Mathf.Sign(Mathf.DeltaAngle(node.Rotation.eulerAngles.z, node.SubStems[0].Nodes[0].Rotation.eulerAngles.z)));
		}
	}

	// Job 10, planet status

	[Fact]
	public void PlanetTellsItsFsmsOfSpeedAndCompletionAndResets()
	{
		Pools();
		// Six plants. The FSM states and events named below are the ones the planet is expected to
		// send.
		RootSpreader spreader = Planet(Vector3.zero, 6);
		PlanetStatus planet = spreader.transform.parent.GetComponent<PlanetStatus>();
		planet.atmosSprite = Add<tk2dSprite>("Atmosphere", planet.transform);
		PlayMakerFSM fsm = Add<PlayMakerFSM>("Game");
		fsm.AddState("Playing");
		fsm.AddState("Too Fast");
		fsm.AddState("Complete");
		fsm.AddTransition("Playing", "Speed Is Bad", "Too Fast");
		fsm.AddTransition("Too Fast", "Speed Is Good", "Playing");
		fsm.AddTransition("Playing", "Complete MS", "Complete");
		Frames(1);
		spreader.SendMessage("SpreadEm");
		Frames(5);
		Assert.Equal("Playing", fsm.ActiveStateName);

		// Turning the planet 3 degrees a frame for ten frames counts as too fast; twenty still
		// frames bring the FSM back to Playing.
		for (int i = 1; i <= 10; i++)
		{
			planet.transform.rotation = Quaternion.Euler(0, 0, 3 * i);
			Frames(1);
		}
		Assert.Equal("Too Fast", fsm.ActiveStateName);
		Frames(20);
		Assert.Equal("Playing", fsm.ActiveStateName);

		// Making every plant wet and near full size completes the planet, and the atmosphere scale
		// follows Lerp(0.5, 2, OverallScale).
		foreach (PlantRoot root in PlanetStatus.PlantRoots)
		{
			root.Dryness = 0;
			root.TargetPlantScale = 0.85f;
		}
		Frames(1);
		Assert.Equal("Complete", fsm.ActiveStateName);
		Assert.InRange(PlanetStatus.OverallScale, 0.8f, 0.86f);
		Near(Vector3.one * Mathf.Lerp(0.5f, 2f, PlanetStatus.OverallScale), planet.atmosSprite.scale);

		// Reset empties the plant list, returns every pooled object and puts the atmosphere back
		// at 0.5, the scale for OverallScale 0.
		planet.SendMessage("ResetMe");
		Assert.Empty(PlanetStatus.PlantRoots);
		Assert.Equal(0, Active(Roots) + Active(Leaves) + Active(Flowers));
		Assert.Equal(Vector3.one * 0.5f, planet.atmosSprite.scale);
	}

	[Fact]
	public void EachPlantDriesHealsGrowsOrShrinksByWhereItPointsAndTheWidgetFades()
	{
		Pools();
		PlanetStatus planet = Add<PlanetStatus>("Planet");
		UIWidget widget = Add<NGUISpriteFadeOutWithPlanetHealth>("Tutorial").GetComponent<UIWidget>();
		// With the tutorial flag on, a 0.1 frame leaves the widget at alpha 0.2; with it off, the
		// same frame gives 0.16.
		Frames(1, 0.1f);
		Assert.Equal(0.2f, widget.alpha, 4);
		NGUISpriteFadeOutWithPlanetHealth.ShowTutorial = false;
		Frames(1, 0.1f);
		Assert.Equal(0.16f, widget.alpha, 4);
		NGUISpriteFadeOutWithPlanetHealth.ShowTutorial = true;

		PlantProperties basic = PlantDatabase.PropertiesByName["Basic"];
		// Two upright plants and one turned 180 degrees; no spreader starts them, so they are
		// added to PlanetStatus by hand.
		PlantRoot[] plants = { Grow(basic, 1), Grow(basic, 2), Grow(basic, 3, Vector3.zero, 180) };
		foreach (PlantRoot root in plants)
		{
			PlanetStatus.AddPlant(root);
			root.TargetPlantScale = 0.5f;
		}
		plants[0].Dryness = 0.9f;
		plants[2].Dryness = 0.8f;
		// A zero-length frame leaves dryness unchanged.
		Frames(1, 0f);
		Assert.Equal(0.9f, plants[0].Dryness);
		Frames(1, 0.5f);
		// up and dry, up and fresh, down and wet
		Func<Func<PlantRoot, float>, float[]> each = value => plants.Select(r => (float)Math.Round(value(r), 4)).ToArray();
		// After a 0.5 frame, the upright plants dry (0.9 to 0.92, the fresh one to 0.02) and the
		// inverted one wets (0.8 to 0.55). Health and scale follow, OverallScale is the mean of
		// the three scales, and the faded widget reads alpha 0.
		Assert.Equal(new[] { 0.92f, 0.02f, 0.55f }, each(r => r.Dryness));
		Assert.Equal(new[] { 0.16f, 1f, 0.9f }, each(r => r.TargetPlantHealth));
		Assert.Equal(new[] { 0.483f, 0.51f, 0.5f }, each(r => r.TargetPlantScale));
		Assert.Equal((0.483f + 0.51f + 0.5f) / 3, PlanetStatus.OverallScale, 4);
		Assert.Equal(1f / 3, PlanetStatus.OverallBalance, 4);
		Assert.Equal(0f, widget.alpha);

		// Turning the planet 60 degrees dries every plant fully and gives the fresh one a
		// SpecialTwist of -1.
		planet.transform.rotation = Quaternion.Euler(0, 0, 60);
		Frames(1, 0.1f);
		Assert.Equal(new[] { 1f, 1f, 1f }, each(r => r.Dryness));
		Assert.Equal(-1f, plants[1].SpecialTwist);
	}
}
