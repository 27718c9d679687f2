/*
 * Tests of story beats, built as scene hierarchies. Each test adds a Lump and some entities, then
 * makes beats whose steps hang under the beat's subPerformance or under the step before them, with
 * conditions under engageCondition or dismissCondition. It then calls Ready, steps frames and
 * checks records, the log and the Lump's heap and performance counts. The tests cover record
 * gating, casting of roles, repeat and dismissal, collections choosing a child, sub-beats and
 * steps placed after a beat.
 */
using UnityEngine;
using Xunit;

public class StoryBeatsTests : SceneTest
{
	/// <summary>
	/// Putting the new performance under parent's transform is how every test chains a step after
	/// parent.
	/// </summary>
	static T Step<T>(Component parent, string name) where T : Performance
	{
		return Add<T>(name, parent.transform);
	}

	/// <summary>
	/// Call only after all steps and conditions are added: each beat corrects its children first,
	/// and then the owner receives CorrectOwnedBeats.
	/// </summary>
	static void Ready(Entity owner, params BeatRoot[] beats)
	{
		foreach (BeatRoot beat in beats)
			beat.EnsureChildrenAreCorrect();
		owner.SendMessage("CorrectOwnedBeats");
	}

	[Fact]
	public void BeatsEngageRunTheirChainAndGateTheNext()
	{
		// The 0.5 s delay holds beats/greeted at 0 through the first 20 frames and has ended by
		// frame 50, so the reply beat can only log after the greeting.
		Add<Lump>("Lump");
		Entity narrator = MakeEntity("Narrator");
		Beat greet = MakeBeat(narrator, "A. Greet");
		LogMessage hello = Step<LogMessage>(greet.subPerformance, "Log");
		hello.message = "hello there";
		Delay wait = Step<Delay>(hello, "Wait");
		wait.TimeDelay = 0.5f;
		ChangeIntRecordTo set = Step<ChangeIntRecordTo>(wait, "Set");
		set.Record = "beats/greeted";
		set.NewValue = 1;
		Beat reply = MakeBeat(narrator, "B. Reply");
		// A RecordInt under reply's engageCondition keeps reply from engaging until beats/greeted
		// reads 1.
		RecordInt gate = Add<RecordInt>("Gate", reply.engageCondition.transform);
		gate.RecordName = "beats/greeted";
		gate.Value = 1;
		Step<LogMessage>(reply.subPerformance, "Log").message = "second beat ran";
		Ready(narrator, greet, reply);

		Frames(20);
		Assert.Equal(0, RecordsLibrary.GlobalValueOfInt("beats/greeted"));
		Assert.DoesNotContain("second beat ran", Log);
		Frames(30);

		Assert.Equal(1, RecordsLibrary.GlobalValueOfInt("beats/greeted"));
		Assert.True(Log.IndexOf("hello there") < Log.IndexOf("second beat ran"));
		Assert.Contains("Beat completed: B. Reply (Beat)", Log);
		// Both counts at zero show nothing is left queued or running once the two beats have
		// completed.
		Assert.Equal(0, Lump.NumberOfBeatsInHeap);
		Assert.Equal(0, Lump.NumberOfPerformancesUnderway);
	}

	[Fact]
	public void CastingSkipsAnEntityInTwoRolesAndWaitsForABusyActor()
	{
		Add<Lump>("Lump");
		Entity boss = MakeEntity("Boss", "guard");
		Entity guard = MakeEntity("Guard", "guard");
		guard.uniqueLabel = "Guard1";
		Beat patrol = MakeBeat(boss, "A. Patrol");
		// "#guard" matches both tagged entities, so one pairing would put Boss in both roles; that
		// pairing is logged and skipped, which leaves Guard cast as guard.
		patrol.actingEntities.AddRange(new[] { "owner", "#guard" });
		patrol.actingRoles.AddRange(new[] { "boss", "guard" });
		Step<Delay>(patrol.subPerformance, "Wait").TimeDelay = 0.5f;
		Beat rest = MakeBeat(boss, "B. Rest");
		// Rest needs Guard1, who is engaged in patrol, so rest waits in the heap until patrol's
		// 0.5 s delay ends.
		rest.actingEntities.Add("Guard1");
		rest.actingRoles.Add("sleeper");
		Ready(boss, patrol, rest);

		Frames(3);
		Assert.Same(guard, patrol.subPerformance.Actors["guard"]);
		Assert.Same(patrol, guard.BeatEngagedIn);
		Assert.Contains("are the same and we won't use this combination", Log);
		Assert.Contains("is busy in beat", Log);
		Assert.True(Lump.IsBeatInHeap(rest));

		Frames(40);
		Assert.False(Lump.IsBeatInHeap(rest));
		Assert.Same(rest, guard.BeatEngagedIn);
	}

	[Fact]
	public void RepeatReheapsAndDismissalRemovesUnengaged()
	{
		Add<Lump>("Lump");
		Entity clock = MakeEntity("Clock");
		Beat tick = MakeBeat(clock, "A. Tick");
		// With repeat set, tick goes back on the heap after each run, so its counter passes 2
		// within 13 frames.
		tick.repeat = true;
		ChangeIntRecordBy count = Step<ChangeIntRecordBy>(tick.subPerformance, "Count");
		count.Record = "beats/ticks";
		count.NewValue = 1;
		Beat never = MakeBeat(clock, "B. Never");
		Add<RecordBool>("Go", never.engageCondition.transform).RecordName = "beats/go";
		// Nothing sets beats/go, so never can only leave the heap through its dismiss condition,
		// and the test checks it is never engaged.
		Add<RecordBool>("Stop", never.dismissCondition.transform).RecordName = "beats/stop";
		Ready(clock, tick, never);

		Frames(3);
		Assert.True(Lump.IsBeatInHeap(never));
		RecordsLibrary.GlobalSet("beats/stop", true);
		Frames(10);

		Assert.True(RecordsLibrary.GlobalValueOfInt("beats/ticks") > 2);
		Assert.Contains("Beat dismissed: B. Never (Beat)", Log);
		Assert.False(Lump.IsBeatInHeap(never));
		Assert.DoesNotContain("Beat engaged: B. Never", Log);
	}

	[Fact]
	public void CollectionEngagesItsFirstReadyChildInNameOrder()
	{
		Add<Lump>("Lump");
		Entity teller = MakeEntity("Teller");
		BeatCollection choice = Add<BeatCollection>("Choice", teller.transform);
		// The children are added in the order C, A, B, but the collection picks them by name. A.
		// Blocked comes first, yet beats/never is never set, so B. Early engages and C. Late never
		// does.
		Beat late = MakeBeat(choice, "C. Late");
		Beat blocked = MakeBeat(choice, "A. Blocked");
		Add<RecordBool>("Never", blocked.engageCondition.transform).RecordName = "beats/never";
		Beat early = MakeBeat(choice, "B. Early");
		Step<Delay>(early.subPerformance, "Wait").TimeDelay = 0.2f;
		Step<Delay>(late.subPerformance, "Wait").TimeDelay = 0.2f;
		Ready(teller, choice);

		Frames(3);
		Assert.Contains("Collection 'Choice' engaging 'B. Early'.", Log);
		Assert.False(choice.Completed);
		Frames(20);
		Assert.True(choice.Completed);
		Assert.DoesNotContain("engaging 'C. Late'", Log);
	}

	/// <summary>
	/// Adds the entity and the role at matching positions, so each entity pairs with the role at
	/// the same index.
	/// </summary>
	static Beat Cast(Beat beat, string entity, string role)
	{
		beat.actingEntities.Add(entity);
		beat.actingRoles.Add(role);
		return beat;
	}

	[Fact]
	public void SubBeatActsWithTheActorItsOwningBeatHolds()
	{
		Add<Lump>("Lump");
		Entity rower = MakeEntity("Rower");
		rower.uniqueLabel = "Rower1";
		Beat outer = Cast(MakeBeat(rower, "W1"), "Rower1", "owner");
		// The inner beat casts the same Rower1 that outer holds, so the test passes only if it
		// acts with outer's actor instead of finding it busy.
		Beat inner = Cast(MakeBeat(outer.subPerformance, "W2"), "Rower1", "owner");
		Step<LogMessage>(inner.subPerformance, "Log").message = "inner beat ran";
		Ready(rower, outer);

		Frames(5);
		Assert.Contains("inner beat ran", Log);
		Assert.Contains("Beat completed: W1 (Beat)", Log);
		Assert.DoesNotContain("is busy in beat", Log);
	}

	[Fact]
	public void CollectionInAChainWaitsOnTheHeapForItsChild()
	{
		Add<Lump>("Lump");
		Entity teller = MakeEntity("Teller");
		Beat opening = MakeBeat(teller, "A. Opening");
		// Placed as a step in opening's chain, the collection waits on the heap until beats/pick
		// lets its only child engage.
		BeatCollection choice = Step<BeatCollection>(opening.subPerformance, "Choice");
		Beat pick = MakeBeat(choice, "Pick");
		Add<RecordBool>("Go", pick.engageCondition.transform).RecordName = "beats/pick";
		Step<LogMessage>(pick.subPerformance, "Log").message = "picked";
		Ready(teller, opening);

		Frames(3);
		Assert.True(Lump.IsBeatInHeap(choice));
		RecordsLibrary.GlobalSet("beats/pick", true);
		Frames(3);
		Assert.Contains("picked", Log);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StepsAfterABeatGetItsCast()
	{
		Add<Lump>("Lump");
		Entity rower = MakeEntity("Rower");
		CharacterController body = rower.gameObject.AddComponent<CharacterController>();
		Beat row = Cast(MakeBeat(rower, "A. Row"), "owner", "rower");
		// Next[0] is the step after the beat; it moves the "rower" role that row cast, so x ends
		// between the start and the target.
		SimpleMoveCharacterController move = Step<SimpleMoveCharacterController>(row.Next[0], "Move");
		move.RoleToMove = "rower";
		move.TargetMovePoint = new GameObject("Target").transform;
		move.TargetMovePoint.position = new Vector3(2, 0, 0);
		Ready(rower, row);

		Frames(10);
		Assert.Same(rower, row.Actors["rower"]);
		Assert.InRange(body.transform.position.x, 0.01f, 2f);
	}
}
