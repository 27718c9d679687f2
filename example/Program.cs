// The start: plays the host's part (Unity's scene and editor) for one scene built from the project's
// components: a Lump, and an Entity whose first beat logs, waits and sets a record, and whose second beat
// is gated by a RecordInt condition on that record. Beside it, the planet: a PlanetStatus whose RootSpreader
// spreads plants of the bundled design "Basic" from pools built from prefabs.
using System;
using UnityEngine;

static class Program
{
	const string Record = "story/greeted";

	static T Child<T>(Transform parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		return child.AddComponent<T>();
	}

	static Beat MakeBeat(Entity owner, string name)
	{
		Beat beat = Child<Beat>(owner.transform, name);
		beat.EnsureChildrenAreCorrect();
		return beat;
	}

	/// <summary>A pool of that name, built from a prefab kept out of the scene; returns the prefab.</summary>
	static GameObject Pool<T>(string name) where T : Component
	{
		GameObject prefab = new GameObject(name + " Prefab");
		Host.KeepAsPrefab(prefab);
		RecyclingCentre centre = new GameObject(name).AddComponent<RecyclingCentre>();
		centre.prefabToBuild = prefab.AddComponent<RecycleableItem>();
		prefab.AddComponent<T>();
		return prefab;
	}

	static RootSpreader MakePlanet()
	{
		GameObject root = Pool<PlantRootMeshed>("RC_PlantBudRootsMeshed");
		PlantBranchInstantiator branches = Child<PlantBranchInstantiator>(root.transform, "Branches");
		branches.material = new Material();
		root.GetComponent<PlantRootMeshed>().plantBranchInstantiator = branches;
		PlantBudLeaf leaf = Pool<PlantBudLeaf>("RC_PlantLeaf_01_Maple").GetComponent<PlantBudLeaf>();
		leaf.leafSprites = new[] { Child<SpriteRelativeScaler>(leaf.transform, "Sprite") };
		PlantBudFlower flower = Pool<PlantBudFlower>("RC_PlantBudFlower_01_Simple").GetComponent<PlantBudFlower>();
		flower.flowerInnerSprite = Child<SpriteRelativeScaler>(flower.transform, "Inner");
		flower.flowerOuterSprite = Child<SpriteRelativeScaler>(flower.transform, "Outer");
		flower.mySphereCollider = flower.gameObject.AddComponent<SphereCollider>();

		RootSpreader spreader = Child<RootSpreader>(new GameObject("Planet").AddComponent<PlanetStatus>().transform, "Spreader");
		spreader.rootRCName = "RC_PlantBudRootsMeshed";
		spreader.plantNames = new[] { "Basic" };
		spreader.numRoots = 8;
		return spreader;
	}

	static void Main()
	{
		RootSpreader spreader = MakePlanet();
		new GameObject("Lump").AddComponent<Lump>().showCastingLog = false;
		Entity narrator = new GameObject("Narrator").AddComponent<Entity>();

		Beat greet = MakeBeat(narrator, "A. Greet");
		LogMessage hello = Child<LogMessage>(greet.subPerformance.transform, "Log");
		hello.message = "Hello from the first beat.";
		hello.logType = LogType.Log;
		Child<Delay>(hello.transform, "Wait").TimeDelay = 0.5f;
		ChangeIntRecordTo set = Child<ChangeIntRecordTo>(hello.transform.GetChild(0), "Set record");
		set.Record = Record;
		set.NewValue = 1;
		greet.EnsureChildrenAreCorrect();

		Beat reply = MakeBeat(narrator, "B. Reply");
		RecordInt gate = Child<RecordInt>(reply.engageCondition.transform, "Greeted?");
		gate.RecordName = Record;
		gate.EvaluationType = IntEvalType.Equal;
		gate.Value = 1;
		LogMessage answer = Child<LogMessage>(reply.subPerformance.transform, "Log");
		answer.message = "The record is set, so the second beat runs.";
		answer.logType = LogType.Log;
		reply.EnsureChildrenAreCorrect();

		narrator.SendMessage("CorrectOwnedBeats");

		int frame = 0;
		for (; frame < 600; frame++)
		{
			Host.Frame(1f / 60f);
			if (frame > 0 && !Lump.IsBeatInHeap(reply) && !Lump.IsBeatEngaged(reply))
				break;
		}
		Console.WriteLine("Frames run: " + (frame + 1) + ", record " + Record + " = " + RecordsLibrary.GlobalValueOfInt(Record));

		// The game's FSM sends SpreadEm once the scene runs; the planet then grows its plants for ten seconds.
		spreader.SendMessage("SpreadEm");
		Host.Run(600, 1f / 60f);
		Console.WriteLine("Planet: OverallScale " + PlanetStatus.OverallScale.ToString("0.000") + ", plants " + PlanetStatus.PlantRoots.Count);
		Host.EndRun();
	}
}
