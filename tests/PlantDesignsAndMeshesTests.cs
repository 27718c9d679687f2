/*
 * Checks the plant database, design saving and the procedural mesh builders. PlantSceneTest clears
 * PlantDatabase's non-public loaded flag through reflection before and after each test, so the
 * next read loads again, and InTempFolder moves the working folder and persistentDataPath into a
 * new folder that Dispose deletes. Bundled designs are written under
 * Assets/Resources/DefaultPlants in the working folder and custom ones under MyPlants in
 * persistentDataPath. The mesh tests build chains of mesh steps, each taking the step before it,
 * call PrepMeshData on the outermost and compare vertices, normals, UVs, colours and triangle
 * indices with values worked out by hand.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// A plant scene: PlantDatabase loads afresh for each test, and a test may move the working folder
/// and persistentDataPath into a temporary folder, removed afterwards.
/// </summary>
public abstract class PlantSceneTest : SceneTest
{
	/// <summary>
	/// Working folder at construction; Dispose returns to it before deleting the temporary folder.
	/// </summary>
	readonly string home = Directory.GetCurrentDirectory();
	/// <summary>
	/// Null unless InTempFolder ran; when set, Dispose deletes it with everything inside.
	/// </summary>
	protected string temp;

	protected PlantSceneTest()
	{
		ReloadPlantDatabase();
	}

	public override void Dispose()
	{
		// Returning first means the folder being deleted is no longer the current one.
		Directory.SetCurrentDirectory(home);
		if (temp != null)
			Directory.Delete(temp, true);
		// Cleared again so the next test does not reuse designs loaded from this test's folder.
		ReloadPlantDatabase();
		base.Dispose();
	}

	/// <summary>The database loads once per process; each test starts it afresh.</summary>
	protected static void ReloadPlantDatabase()
	{
		// Resetting the static flag makes the next PlantDatabase read load again; this depends on
		// the field being named isLoaded.
		typeof(PlantDatabase).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	protected void InTempFolder()
	{
		// A new GUID in the name keeps each test's folder apart from any other.
		temp = Path.Combine(Path.GetTempPath(), "PlantScene" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(temp);
		Directory.SetCurrentDirectory(temp);
		// Custom designs then land under data/MyPlants inside the temporary folder.
		Application.persistentDataPath = Path.Combine(temp, "data");
	}
}

public class PlantDesignsAndMeshesTests : PlantSceneTest
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
	}

	static void Near(Vector2 expected, Vector2 actual)
	{
		// The 2D vector is compared as a 3D one with z 0.
		Near((Vector3)expected, (Vector3)actual);
	}

	// Job 8, plant designs

	[Fact]
	public void PlantMakerLoadsTheBundledDesignAndSavesItBack()
	{
		PlantDefaultMaker maker = Add<PlantDefaultMaker>("Plant Maker");
		maker.plantName = "Basic";
		maker.rebuildSample = false;
		// One frame loads the bundled Basic design, whose guid is then shared by the name and guid
		// tables and copied onto the maker.
		Frames(1);

		PlantProperties basic = PlantDatabase.PropertiesByName["Basic"];
		Assert.NotEqual(Guid.Empty, basic.guid);
		Assert.Same(basic, PlantDatabase.PropertiesByGuid[basic.guid]);
		Assert.Equal(basic.guid, maker.guid);
		Assert.Equal("RC_PlantBudFlower_01_Simple", basic.recyclingCentreFlowers);
		Assert.Equal("RC_PlantLeaf_01_Maple", basic.recyclingCentreLeaves);

		// Saving after the move writes to Assets/Resources/DefaultPlants inside the temporary
		// folder.
		InTempFolder();
		maker.saveIt = true;
		Frames(1);

		Assert.Contains("Saved plant Basic.", Log);
		string saved = Path.Combine(temp, "Assets", "Resources", "DefaultPlants", "Basic.xml");
		PlantProperties back;
		// The file is read back with XmlSerializer to show that the guid and colours survive the
		// round trip.
		using (StreamReader reader = new StreamReader(saved))
			back = (PlantProperties)new XmlSerializer(typeof(PlantProperties)).Deserialize(reader);
		Assert.Equal(basic.guid, back.guid);
		Assert.Equal(basic.colourLeaf, back.colourLeaf);
		Assert.Equal(basic.colourFlowerBlossomGlow, back.colourFlowerBlossomGlow);
	}

	[Fact]
	public void BundledAndCustomDesignsLoadOnceByNameAndGuid()
	{
		InTempFolder();
		string bundledFolder = Path.Combine(temp, "Assets", "Resources", "DefaultPlants");
		// A design with an empty name is refused with a logged error, and nothing is written.
		PlantProperties unnamed = PlantProperties.NewPlant();
		unnamed.plantName = "";
		unnamed.SaveAsDefaultPlant();
		Assert.Contains("Error: Cannot save a default plant without a name.", Log);
		Assert.Empty(Directory.GetFiles(bundledFolder));

		PlantProperties bundled = PlantProperties.NewPlant();
		bundled.plantName = "Alpha";
		bundled.colourLeaf = new Color(0.25f, 0.5f, 0.75f, 0.5f);
		bundled.SaveAsDefaultPlant();
		// Alpha is saved both bundled and custom: by name the bundled one wins, while the custom
		// one is still reachable by its guid.
		PlantProperties namesake = PlantProperties.NewPlant();
		namesake.plantName = "Alpha";
		namesake.SaveAsCustomPlant();
		PlantProperties renamed = PlantProperties.NewPlant();
		renamed.plantName = "Beta";
		renamed.SaveAsCustomPlant();
		// Saving again under a new name keeps the guid and its file, so Beta is gone and Gamma
		// takes its place.
		renamed.plantName = "Gamma";
		renamed.recyclingCentreFlowers = "RC_Gamma_Flowers";
		renamed.recyclingCentreLeaves = "RC_Gamma_Leaves";
		renamed.recyclingCentreStems = "RC_Gamma_Stems";
		renamed.recyclingCentrePotentialFlowers = "RC_Gamma_Potentials";
		renamed.recyclingCentreRoots = "RC_Gamma_Roots";
		renamed.SaveAsCustomPlant();
		Assert.NotEqual(namesake.guid, renamed.guid);
		// Custom files are named by guid.
		Assert.Equal(new[] { namesake.guid + ".xml", renamed.guid + ".xml" }.OrderBy(n => n),
			Directory.GetFiles(Path.Combine(temp, "data", "MyPlants")).Select(Path.GetFileName).OrderBy(n => n));
		// A malformed file and a copy whose guid is in use are skipped.
		File.WriteAllText(Path.Combine(temp, "data", "MyPlants", "broken.xml"), "<PlantProperties>");
		File.Copy(Path.Combine(temp, "data", "MyPlants", namesake.guid + ".xml"), Path.Combine(temp, "data", "MyPlants", "copy.xml"));

		// The database is first read here, after all the files are written.
		Assert.Equal(bundled.guid, PlantDatabase.PropertiesByName["Alpha"].guid);
		Assert.Equal(bundled.colourLeaf, PlantDatabase.PropertiesByName["Alpha"].colourLeaf);
		Assert.True(PlantDatabase.PlantExists(namesake.guid));
		Assert.Equal("Alpha", PlantDatabase.PropertiesByGuid[namesake.guid].plantName);
		Assert.False(PlantDatabase.PlantExists("Beta"));
		Assert.True(PlantDatabase.PlantExists("Gamma"));
		// Three designs: the bundled Alpha, the custom Alpha and Gamma; broken.xml and copy.xml
		// add nothing.
		Assert.Equal(3, PlantDatabase.PropertiesByGuid.Count);

		PlantProperties gamma = PlantDatabase.PropertiesByGuid[renamed.guid];
		Assert.Equal("RC_Gamma_Flowers", gamma.ResolveTypeToRCName(PlantBudType.Flower));
		Assert.Equal("RC_Gamma_Leaves", gamma.ResolveTypeToRCName(PlantBudType.Leaf));
		Assert.Equal("RC_Gamma_Potentials", gamma.ResolveTypeToRCName(PlantBudType.PotentialFlower));
		// Both stem bud types map to the one stems name.
		Assert.Equal("RC_Gamma_Stems", gamma.ResolveTypeToRCName(PlantBudType.StemContinued));
		Assert.Equal("RC_Gamma_Stems", gamma.ResolveTypeToRCName(PlantBudType.StemOffshoot));
		Assert.Equal("RC_Gamma_Roots", gamma.ResolveTypeToRCName(PlantBudType.Root));

		// Saved after the load, this design stays unseen until the database loads again.
		PlantProperties late = PlantProperties.NewPlant();
		late.plantName = "Late";
		late.SaveAsCustomPlant();
		Assert.False(PlantDatabase.PlantExists("Late"));
		Assert.False(PlantDatabase.PlantExists(late.guid));
	}

	// Job 11, meshes

	[Fact]
	public void MeshProducersPutTheirMeshesOnTheirFilters()
	{
		// The prefab's RingsMB only serves as a source; its own MeshFilter is left without a mesh.
		GameObject prefab = new GameObject("Rings Prefab");
		RingsMB source = prefab.AddComponent<RingsMB>();
		source.segments = 6;
		source.includedSegments = 6;
		source.rings = 2;
		Host.KeepAsPrefab(prefab);
		OverrideUV1ysByDistanceMB shaded = Add<OverrideUV1ysByDistanceMB>("Shaded Rings");
		shaded.source = source;
		shaded.fromPos = Vector3.up;
		shaded.distMin = 0.5f;
		shaded.distMax = 2.5f;
		RingsMB plain = Add<RingsMB>("Plain Rings");
		Frames(1);

		Assert.Null(prefab.GetComponent<MeshFilter>().mesh);
		Mesh plainMesh = plain.GetComponent<MeshFilter>().mesh;
		// A RingsMB left at its settings yields 120 vertices and 120 triangles.
		Assert.Equal(20 * 3 * 2, plainMesh.vertexCount);
		Assert.Equal(20 * 3 * 2 * 3, plainMesh.triangles.Length);

		Mesh mesh = shaded.GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv1 = mesh.uv1;
		// Six segments and two rings give 6 × 2 × 2 = 24 vertices and as many triangles.
		Assert.Equal(6 * 2 * 2, vertices.Length);
		Assert.Equal(6 * 2 * 2 * 3, mesh.triangles.Length);
		// uv and uv1 hold the same data.
		Assert.Equal(uv1, mesh.uv);
		for (int i = 0; i < vertices.Length; i++)
		{
			// uv1.y is the vertex's distance from fromPos (0,1,0), mapped linearly from 0.5..2.5
			// to 0..1; uv1.x alternates 0 and 1 in blocks of four vertices.
			Assert.Equal(Mathf.InverseLerp(0.5f, 2.5f, (vertices[i] - Vector3.up).magnitude), uv1[i].y, 5);
			Assert.Equal((float)((i / 4) % 2), uv1[i].x);
		}
		// InverseLerp clamps, so vertex 0, within 0.5 of fromPos, reads 0, and vertex 15, at least
		// 2.5 away, reads 1.
		Assert.Equal(0f, uv1[0].y);
		Assert.Equal(1f, uv1[3 * 4 + 3].y);
		Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
		Assert.All(mesh.normals, n => Assert.Equal(Vector3.back, n));
	}

	[Fact]
	public void RingsCloseAFullCircleAndAnArcGetsAnExtraColumn()
	{
		// Four segments and two rings give 16 vertices and 16 triangles, every index within 0..15.
		Rings full = new Rings(4, 1f, 0.5f, 2);
		full.PrepMeshData();
		Assert.Equal(16, full.Vertices.Length);
		Near(new Vector3(-2f, 0f, 0f), full.Vertices[1 * 4 + 2 + 1]);
		Assert.Equal(new Vector2(1f, 1f), full.UVs1[1 * 4 + 2 + 1]);
		Assert.Equal(48, full.Triangles.Length);
		Assert.All(full.Triangles, t => Assert.InRange(t, 0, 15));
		// The quad at indices 36 to 41 joins vertices 12 and 13 back to 0 and 1, closing the
		// circle.
		Assert.Equal(new[] { 12, 0, 1, 12, 1, 13 }, full.Triangles.Skip((3 * 2) * 6).Take(6));
		// The quad at indices 18 to 23 uses vertices 6, 7, 10 and 11 as two triangles sharing the
		// diagonal 6 to 11.
		Assert.Equal(new[] { 6, 10, 11, 6, 11, 7 }, full.Triangles.Skip((1 * 2 + 1) * 6).Take(6));

		// A 90° arc of two segments needs three columns, not two, so it has 6 vertices and runs
		// from (-1,0,0) to (0,-2,0).
		Rings arc = new Rings(8, 2, 1f, 1f, 1, 90f);
		arc.PrepMeshData();
		Assert.Equal(6, arc.Vertices.Length);
		Near(new Vector3(-1f, 0f, 0f), arc.Vertices[0]);
		Near(new Vector3(0f, -2f, 0f), arc.Vertices[5]);
		Assert.Equal(new[] { 0, 2, 3, 0, 3, 1, 2, 4, 5, 2, 5, 3 }, arc.Triangles);
	}

	[Fact]
	public void PrepRunsOnceUntilResetAndTransformMeshBakesThePose()
	{
		Transform pose = new GameObject("Pose").transform;
		pose.position = new Vector3(1f, 2f, 3f);
		pose.rotation = Quaternion.Euler(0f, 90f, 0f);
		pose.localScale = Vector3.one * 2f;
		// The pose moves by (1,2,3), turns 90° about y and doubles in size.
		TransformMesh baked = new TransformMesh(pose, new Rings(4, 1f, 1f, 1));
		Assert.False(baked.HasBeenPrepped);
		baked.PrepMeshData();
		Assert.True(baked.HasBeenPrepped);
		// Ring vertex 0, (0,1,0), is unchanged by the turn, doubled to (0,2,0) and moved to
		// (1,4,3); vertex 2, (-1,0,0), turns to (0,0,1) and ends at (1,2,5).
		Near(new Vector3(1f, 4f, 3f), baked.Vertices[0]);
		Near(new Vector3(1f, 2f, 5f), baked.Vertices[2]);
		Near(Vector3.left, baked.Normals[0]);

		pose.position = Vector3.zero;
		// With the pose moved, a second PrepMeshData changes nothing until ResetPrep.
		baked.PrepMeshData();
		Near(new Vector3(1f, 4f, 3f), baked.Vertices[0]);
		baked.ResetPrep();
		baked.PrepMeshData();
		// After the reset, the pose at the origin gives (0,1,0) × 2 = (0,2,0).
		Near(new Vector3(0f, 2f, 0f), baked.Vertices[0]);
	}

	[Fact]
	public void MeshStepsChangeOnlyWhatTheyAreFor()
	{
		// From the checks below, ring vertex 0 is (0,1,0), vertex 1 is (0,2,0), vertex 2 is
		// (-1,0,0), and the ring has 8 vertices.
		Rings ring = new Rings(4, 1f, 1f, 1);
		ring.PrepMeshData();

		RotateMesh turned = new RotateMesh(Quaternion.Euler(0f, 90f, 0f), ring);
		ScaleMesh scaled = new ScaleMesh(3f, ring);
		TranslateMesh moved = new TranslateMesh(Vector3.one, ring);
		OverrideNormals flat = new OverrideNormals(Vector3.right, moved);
		ColourItSolid red = new ColourItSolid(flat, Color.red);
		Twist twist = new Twist(ring, 30f, Vector3.back);
		TwistEncoded encoded = new TwistEncoded(red, 30f);
		Merge merged = new Merge(new System.Collections.Generic.List<MeshMaker> { scaled, encoded });
		// Preparing merged also prepares scaled and encoded, and through encoded the chain red,
		// flat and moved; twist and turned are prepared directly.
		merged.PrepMeshData();
		twist.PrepMeshData();
		turned.PrepMeshData();

		Near(Vector3.up, turned.Vertices[0]);
		Near(Vector3.forward, turned.Vertices[2]);
		Near(Vector3.left, turned.Normals[0]);
		Assert.Equal(ring.UVs1, turned.UVs1);
		// (0,2,0) × 3.
		Near(new Vector3(0f, 6f, 0f), scaled.Vertices[1]);
		Assert.Equal(ring.Normals, scaled.Normals);
		// (0,2,0) + (1,1,1).
		Near(new Vector3(1f, 3f, 1f), moved.Vertices[1]);
		Assert.All(flat.Normals, n => Assert.Equal(Vector3.right, n));
		Assert.Equal(moved.Vertices, red.Vertices);
		Assert.All(red.MyColours, c => Assert.Equal(Color.red, c));
		// The twist turns 30° per unit of distance about Vector3.back: vertex 1, 2 from the
		// origin, turns 60° and lands at (√3,1,0).
		Near(new Vector3(Mathf.Sqrt(3f), 1f, 0f), twist.Vertices[1]);
		Near(Vector3.back, twist.Normals[1]);

		// encoded: (1,3,1) is sqrt(11) from the origin; the geometry stays, the UVs hold the offsets
		Vector3 v = new Vector3(1f, 3f, 1f);
		Vector3 plus = Quaternion.AngleAxis(v.magnitude * 30f, Vector3.forward) * v - v;
		Vector3 minus = Quaternion.AngleAxis(-v.magnitude * 30f, Vector3.forward) * v - v;
		Near(v, encoded.Vertices[1]);
		Near(new Vector2(plus.x, plus.y), encoded.UVs1[1]);
		Near(new Vector2(minus.x, minus.y), encoded.UVs2[1]);
		Assert.Equal(Color.red, encoded.MyColours[1]);

		// Merging appends: the second mesh's vertices start at index 8 and its triangle indices
		// are shifted by 8, while scaled, which sets no colour, reads white.
		Mesh mesh = merged.CreateMesh();
		Assert.Equal(16, mesh.vertexCount);
		Near(scaled.Vertices[1], mesh.vertices[1]);
		Near(v, mesh.vertices[8 + 1]);
		Assert.Equal(ring.Triangles.Concat(ring.Triangles.Select(t => t + 8)), mesh.triangles);
		Assert.Equal(mesh.uv, mesh.uv1);
		Near(encoded.UVs1[1], mesh.uv1[8 + 1]);
		Near(encoded.UVs2[1], mesh.uv2[8 + 1]);
		Assert.Equal(Color.white, mesh.colors[1]);
		Assert.Equal(Color.red, mesh.colors[8 + 1]);
	}

	[Fact]
	public void TwistCanBeFollowedInAMeshChain()
	{
		Rings ring = new Rings(4, 1f, 1f, 1);
		// A step after a Twist still gets the ring's UVs and colours unchanged.
		TranslateMesh moved = new TranslateMesh(Vector3.up, new Twist(ring, 30f, Vector3.back));
		moved.PrepMeshData();
		Assert.Equal(ring.UVs1, moved.UVs1);
		Assert.Equal(ring.MyColours, moved.MyColours);
	}

	[Fact]
	public void QuillsSpreadRoundTheCircleEachTurnedScaledColouredAndMovedOut()
	{
		Color[] choices = { Color.red, Color.blue };
		// radius 0: each quill's first vertex is at its own origin.
		Rings quill = new Rings(3, 0f, 1f, 1);
		quill.PrepMeshData();
		// From the checks below: six quills, each root 4 from the origin with its normal along it,
		// tilted 0 to 30° toward +z, spun within 24° of 60° × q, coloured from choices, with its
		// tip 0.5 to 1 from the root.
		ShuQuillDispersal dispersal = new ShuQuillDispersal(6, 20f, choices, quill, 10f, 0f, 30f, 0.5f, 1f, 4f);
		dispersal.PrepMeshData();
		Mesh mesh = dispersal.CreateMesh();

		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Color[] colours = mesh.colors;
		int[] triangles = mesh.triangles;
		// Each quill copies the quill ring's 6 vertices and 18 indices, with the indices offset by
		// 6 per quill.
		Assert.Equal(6 * 6, vertices.Length);
		Assert.Equal(6 * 18, triangles.Length);
		for (int q = 0; q < 6; q++)
		{
			int b = q * 6;
			Vector3 root = vertices[b];
			Vector3 normal = normals[b];
			Assert.Equal(4f, root.magnitude, 4);
			Near(root / 4f, normal);
			Assert.InRange(Mathf.Asin(normal.z) * Mathf.Rad2Deg, -0.001f, 30.001f);
			// Spin is measured from +y toward -x.
			float spin = Mathf.Atan2(-normal.x, normal.y) * Mathf.Rad2Deg;
			Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(spin, 60f * q)), 0f, 24.001f);
			Assert.Contains(colours[b], choices);
			for (int k = 0; k < 6; k++)
			{
				Assert.Equal(normal, normals[b + k]);
				Assert.Equal(colours[b], colours[b + k]);
			}
			for (int k = 0; k < 18; k++)
				Assert.Equal(quill.Triangles[k] + b, triangles[q * 18 + k]);

			Vector3 d = vertices[b + 1] - root;
			Assert.InRange(d.magnitude, 0.4999f, 1.0001f);
			// uv1 holds the twist offset, 20° per unit of the tip's distance from the root, and is
			// zero at the root.
			Vector3 plus = Quaternion.AngleAxis(d.magnitude * 20f, Vector3.forward) * d - d;
			Near(Vector2.zero, mesh.uv1[b]);
			Near(new Vector2(plus.x, plus.y), mesh.uv1[b + 1]);
		}
	}
}
