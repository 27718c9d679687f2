// The start: plays the host's part (Unity's scene and editor) for one scene built from the project's
// components: a Lump, and an Entity whose first beat logs, waits and sets a record, and whose second beat
// is gated by a RecordInt condition on that record.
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

	static void Main()
	{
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
		Host.EndRun();
	}
}
