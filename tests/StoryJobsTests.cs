/*
 * Exercises single story conditions, performance steps and record stores. Conditions are mostly
 * detached GameObjects evaluated directly; performance steps are chained under a beat that a Lump
 * runs. Step builds a component, and Then also moves a ref cursor so that successive steps chain.
 * Stage creates the Lump, the shared actor and a first beat, and Go must follow once every beat's
 * children are added. Condition results are written as bit strings: Bits evaluates a list, Each
 * evaluates one condition under all five IntEvalType values, and EachAround repeats Each with the
 * compared value at n, n - 1 and n + 1. Test records use the sj/ prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The story system's conditions, performances and records, started as a scene starts them.</summary>
public class StoryJobsTests : SceneTest
{
	/// <summary>
	/// Set by Stage and read by Go, so Go needs Stage to have run first.
	/// </summary>
	Entity actor;

	static T Step<T>(Component parent, Action<T> set = null) where T : Component
	{
		// The object is named after the type; a null parent leaves it at the scene root. The set
		// action runs here, before any frame, so lambdas see loop variables at their current
		// value.
		T step = Add<T>(typeof(T).Name, parent == null ? null : parent.transform);
		if (set != null)
			set(step);
		return step;
	}

	/// <summary>A step after the one at, which it becomes.</summary>
	static T Then<T>(ref Component at, Action<T> set = null) where T : Performance
	{
		// The new step goes under the current cursor and then becomes the cursor, so repeated
		// calls with one ref build a straight chain.
		T step = Step(at, set);
		at = step;
		return step;
	}

	static int Record(string name)
	{
		// Unset names read 0, as the mood/happy/deeper check below relies on.
		return RecordsLibrary.GlobalValueOfInt("sj/" + name);
	}

	static bool Eval(Condition c, Dictionary<string, Entity> actors = null)
	{
		// A null map is replaced by an empty one so that conditions which use no roles can still
		// be evaluated.
		return c.Evaluate(actors ?? new Dictionary<string, Entity>());
	}

	static string Bits(IEnumerable<Condition> conditions, Dictionary<string, Entity> actors = null)
	{
		// One character per condition, in order: true, false, true gives "101".
		return string.Concat(conditions.Select(c => Eval(c, actors) ? "1" : "0"));
	}

	/// <summary>Per IntEvalType, Equal to LessThanOrEqual: "10011" equal, "01010" greater, "00101" less.</summary>
	static string Each(Condition c, Dictionary<string, Entity> actors = null)
	{
		// The compare field is evalType on DistanceBetween and EvaluationType elsewhere. Types 0
		// to 4 are written into the same instance in turn, so it is left at the last type
		// afterwards.
		var field = c.GetType().GetField(c is DistanceBetween ? "evalType" : "EvaluationType");
		return Bits(Enumerable.Range(0, 5).Select(t => { field.SetValue(c, (IntEvalType)t); return c; }), actors);
	}

	/// <summary>
	/// With a count of n, comparing against n gives the equal pattern, n - 1 gives greater and n +
	/// 1 gives less; for n = 2 that means 2, 1 and 3.
	/// </summary>
	const string Around = "10011 01010 00101";

	/// <summary>Each, the value compared with a count of n set to n, n - 1, n + 1.</summary>
	static string EachAround(Condition c, int n)
	{
		// The compared field is itemNumber on RecyclingCentreItemNumber and Value elsewhere; it is
		// left at n + 1.
		var field = c.GetType().GetField(c is RecyclingCentreItemNumber ? "itemNumber" : "Value");
		return string.Join(" ", new[] { n, n - 1, n + 1 }.Select(v => { field.SetValue(c, v); return Each(c); }));
	}

	Beat Stage()
	{
		Add<Lump>("Lump").showPerformanceLog = false;
		actor = MakeEntity("Actor");
		return MakeBeat(actor, "A. Beat");
	}

	void Go(params Beat[] beats)
	{
		foreach (Beat beat in beats)
			beat.EnsureChildrenAreCorrect();
		actor.SendMessage("CorrectOwnedBeats");
	}

	/// <summary>A composite over IsObjectDestroyed leaves, true with nothing to monitor and false with Not.</summary>
	static Condition Tree<T>(bool not, params bool[] leaves) where T : And
	{
		// Each leaf is an IsObjectDestroyed with nothing to monitor, which reads true, and Not =
		// !leaf makes it read as leaf. The node is corrected only after its leaves exist.
		T node = Step<T>(null, c => c.Not = not);
		foreach (bool leaf in leaves)
			Step<IsObjectDestroyed>(node).Not = !leaf;
		node.EnsureChildrenAreCorrect();
		return node;
	}

	// ---- Job 2, conditions ----

	[Fact]
	public void KeyAndPlatformGateABeatInALump()
	{
		Beat beat = Stage();
		Step<KeyPressed>(beat.engageCondition).keyCode = KeyCode.Space;
		Step<PlatformIs>(beat.engageCondition).platform = RuntimePlatform.Android;
		Step<LogMessage>(beat.subPerformance).message = "engaged by key";
		Go(beat);

		// The key is held before the platform matches and the beat does not engage; it engages
		// only when the key is released and pressed again.
		Input.SetKey(KeyCode.Space, true);
		Frames(3);
		Application.platform = RuntimePlatform.Android;
		Frames(2);
		Assert.DoesNotContain("engaged by key", Log);
		Input.SetKey(KeyCode.Space, false);
		Frames(1);
		Input.SetKey(KeyCode.Space, true);
		Frames(1);
		Assert.Contains("engaged by key", Log);
	}

	[Fact]
	public void CompositesAndNot()
	{
		// The empty And and Or give 1 and the empty AndDefaultFalse gives 0. And(true, false)
		// gives 0, and Not turns it into 1; Or(true) with Not gives 0.
		Assert.Equal("1110001110", Bits(new[] { Tree<And>(false), Tree<Or>(false), Tree<AndDefaultFalse>(false, true, true),
			Tree<AndDefaultFalse>(false), Tree<And>(false, true, false), Tree<Or>(false, false, false),
			Tree<And>(true, true, false), Tree<Or>(false, false, true), Tree<Or>(false, true, false), Tree<Or>(true, true) }));
		Condition outer = Tree<And>(false, true);
		// A false Or moved under an And(true) makes the outer And false; it has to be corrected
		// again after the reparent.
		Tree<Or>(false, false).transform.parent = outer.transform;
		outer.EnsureChildrenAreCorrect();
		Assert.False(Eval(outer));
	}

	[Fact]
	public void KeyPressedStates()
	{
		Condition[] keys = Enumerable.Range(0, 3) // just pressed, just released, held
			.Select(s => Step<KeyPressed>(null, k => { k.keyStateType = (KeyStateType)s; k.keyCode = KeyCode.K; })).ToArray();

		// On the press frame, just pressed and held are both true ("101"); a frame later only held
		// is ("001"); on release only just released is ("010").
		Input.SetKey(KeyCode.K, true);
		Assert.Equal("101", Bits(keys));
		Frames(1);
		Assert.Equal("001", Bits(keys));
		Input.SetKey(KeyCode.K, false);
		Assert.Equal("010", Bits(keys));
	}

	[Fact]
	public void DistanceEntitiesEqualAndObjectDestroyed()
	{
		Entity a = MakeEntity("A");
		// With Y flattened, A is 5 from the origin (3, 4 in x and z). Unflattened it is 13, below
		// 14. With only Y kept it is 12, and with only Z kept it is 4, above 3.
		a.transform.position = new Vector3(3, 12, 4);
		Entity b = MakeEntity("B");
		b.transform.position = new Vector3(100, 0, 0);
		b.controlRoot = new GameObject("Body"); // b is measured at its control root, the origin
		IsObjectDestroyed gone = Step<IsObjectDestroyed>(null, c => c.ObjectToMonitor = b.controlRoot);
		Frames(1);
		var actors = new Dictionary<string, Entity> { { "a", a }, { "b", b }, { "c", a } };
		DistanceBetween d = Step<DistanceBetween>(null, c => { c.roleOfFirst = "a"; c.roleOfSecond = "b"; c.distanceToCompare = 5; });
		Assert.Equal("10011", Each(d, actors));
		d.flattenY = false;
		d.distanceToCompare = 14; // 13 apart
		Assert.Equal("00101", Each(d, actors));
		d.flattenX = d.flattenZ = true;
		d.distanceToCompare = 12;
		Assert.Equal("10011", Each(d, actors));
		d.flattenY = true;
		d.flattenZ = false;
		d.distanceToCompare = 3; // 4 apart
		Assert.Equal("01010", Each(d, actors));
		// a and c are the same entity, so only the first EntitiesEqual is true.
		Assert.Equal("10", Bits(new[] { "c", "b" }.Select(r => Step<EntitiesEqual>(null, c => { c.roleOne = "a"; c.roleTwo = r; })), actors));

		Assert.False(Eval(gone));
		// The monitor reads destroyed only after a frame has passed.
		UnityEngine.Object.Destroy(b.controlRoot);
		Frames(1);
		Assert.True(Eval(gone));
	}

	[Fact]
	public void IsNearestByTagAndItsUntaggedActor()
	{
		// Near is 2 away and Far is 5 away. Me has no crate tag, so passing it as "other" throws.
		Entity me = MakeEntity("Me");
		Entity far = MakeEntity("Far", "crate");
		far.transform.position = new Vector3(0, 0, 5);
		Entity near = MakeEntity("Near", "crate");
		near.transform.position = new Vector3(2, 0, 0);
		Frames(1);
		IsNearestByTag nearest = Step<IsNearestByTag>(null, c => c.expectedTag = "crate");
		Func<Entity, bool> isNearest = e => Eval(nearest, new Dictionary<string, Entity> { { "me", me }, { "other", e } });

		Assert.True(isNearest(near));
		Assert.False(isNearest(far));
		Assert.Contains("does not have the indicated tag", Assert.Throws<Exception>(() => isNearest(me)).Message);
	}

	[Fact]
	public void RecordAndCountConditions()
	{
		RecordsLibrary.GlobalSet("sj/one", true);
		Assert.True(Eval(Step<RecordBool>(null, c => c.RecordName = "sj/one")));
		// The bool record read as an int gives 1.
		Assert.Equal(Around, EachAround(Step<RecordInt>(null, c => c.RecordName = "sj/one"), 1));

		Beat busy = Stage();
		// The 10 s delay keeps one performance running, and blocked's unset record keeps one beat
		// in the heap.
		Step<Delay>(busy.subPerformance).TimeDelay = 10;
		Beat blocked = MakeBeat(actor, "B. Blocked");
		Step<RecordBool>(blocked.engageCondition).RecordName = "sj/never";
		Go(busy, blocked);
		Frames(3);
		Assert.Equal(Around, EachAround(Step<BeatsInHeap>(null), 1));
		Assert.Equal(Around, EachAround(Step<PerformancesInProgress>(null), 1));
	}

	// ---- Job 3, performances ----

	[Fact]
	public void StepsRunInTurnThroughTheLump()
	{
		RecordsLibrary.GlobalSet("sj/on", true);
		Beat beat = Stage();
		Component at = beat.subPerformance;
		Then<Delay>(ref at).TimeDelay = 0.25f;
		Then<OpenScene>(ref at).SceneName = "Garden";
		Then<ChangeBoolRecordTo>(ref at, s => { s.RecordName = "sj/set"; s.NewValue = true; });
		foreach (string record in new[] { "sj/on", "sj/fresh" })
			Then<ChangeBoolRecordToggle>(ref at).Record = record;
		Go(beat);

		// Frames are 0.1 s here, so the 0.25 s delay holds the later steps for the first three
		// frames. OpenScene with defaults loads additive and async, toggling true sj/on gives 0,
		// and toggling unset sj/fresh gives 1.
		Frames(3, 0.1f);
		Assert.Empty(Application.loadedLevels);
		Frames(3, 0.1f);
		Assert.Equal(new[] { "Garden (additive, async)" }, Application.loadedLevels);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { "set", "on", "fresh" }.Select(Record));
		Assert.Contains("Beat completed: A. Beat (Beat)", Log);
	}

	[Fact]
	public void DelaysHandOnOvershootAndMessagesLogByType()
	{
		Beat beat = Stage();
		Component at = beat.subPerformance;
		Then<Delay>(ref at).TimeDelay = 0.1f;
		Then<Delay>(ref at).TimeDelay = 0.1f;
		foreach (LogType type in new[] { LogType.Log, LogType.Warning, LogType.Error, LogType.Assert, LogType.Exception })
			Then<LogMessage>(ref at, s => { s.logType = type; s.message = "said " + type; });
		Then<ChangeIntRecordTo>(ref at, s => { s.Record = "sj/said"; s.NewValue = 1; });
		Go(beat);

		// The first 0.1 s delay ends in the third frame and the second in the fourth, when the
		// messages log. Assert logs as a warning, Exception is raised instead, and the record step
		// after it never runs.
		Frames(3, 0.15f); // engaged in the second frame, 0.15 s ago
		Assert.DoesNotContain("said", Log);
		Frames(1, 0.15f);
		Assert.Contains("\nsaid Log\nWarning: said Warning\nError: said Error\nWarning: said Assert\n", Log);
		Assert.Equal("said Exception", Assert.Single(Host.Exceptions).Message);
		Assert.Equal(0, Record("said"));
	}

	[Fact]
	public void HeapAndPerformanceStepsActOnTheLump()
	{
		Beat control = Stage();
		Beat waiting = MakeBeat(actor, "B. Waiting");
		Step<RecordBool>(waiting.engageCondition).RecordName = "sj/never";
		Beat slow = MakeBeat(actor, "C. Slow");
		Step<Delay>(slow.subPerformance).TimeDelay = 100;
		// After two frames the heap holds waiting, and control and slow are both underway. Once
		// the heap and the performances are cleared, waiting is re-added, and the record still
		// reaches 1, so the steps after ClearPerformances run.
		Component at = control.subPerformance;
		Then<Delay>(ref at).TimeDelay = 0.05f;
		Then<ClearBeatHeap>(ref at);
		Then<AddBeatToHeap>(ref at).beatToAdd = waiting;
		Then<ClearPerformances>(ref at);
		Then<ChangeIntRecordTo>(ref at, s => { s.Record = "sj/cleared"; s.NewValue = 1; });
		Go(control, waiting, slow);

		Frames(2, 0.1f);
		Assert.True(Lump.IsBeatInHeap(waiting) && Lump.NumberOfPerformancesUnderway == 2);
		Frames(1, 0.1f);
		Assert.True(Lump.IsBeatInHeap(waiting));
		Assert.Equal(new[] { 1, 0 }, new[] { Lump.NumberOfBeatsInHeap, Lump.NumberOfPerformancesUnderway });
		Assert.Equal(1, Record("cleared"));
	}

	[Fact]
	public void BehaviourBreakAndExitSteps()
	{
		// The setter starts disabled, and the steps enable it and disable the Or on the same
		// object. DebugBreak pauses the host; after unpausing, the delay runs and ExitApplication
		// requests quit.
		RecordSetter setter = Step<RecordSetter>(null, c => { c.RecordName = "sj/started"; c.ValueToSet = 7; c.enabled = false; });
		Or other = setter.gameObject.AddComponent<Or>();
		Beat beat = Stage();
		Component at = beat.subPerformance;
		foreach (string type in new[] { "RecordSetter", "Or" })
			Then<BehaviourOnOff>(ref at, s => { s.owningGameObject = setter.gameObject; s.ComponentName = type; s.Enable = type == "RecordSetter"; });
		Then<DebugBreak>(ref at);
		Then<Delay>(ref at).TimeDelay = 0.05f;
		Then<ExitApplication>(ref at);
		Go(beat);

		Assert.Equal(2, Host.Run(20, 0.1f));
		Assert.True(Host.Paused);
		Assert.False(other.enabled);
		Host.Paused = false;
		Assert.Equal(1, Host.Run(20, 0.1f));
		Assert.True(Host.QuitRequested);
		Assert.Equal(7, Record("started"));
	}

	[Fact]
	public void InstantiateDestroyAndOpenSceneSteps()
	{
		Entity crate = MakeEntity("Crate", "sj-crate");
		crate.transform.position = new Vector3(1, 2, 3);
		Host.KeepAsPrefab(crate.gameObject);
		Transform spot = new GameObject("Spot").transform;
		spot.position = new Vector3(5, 0, 0);
		GameObject old = new GameObject("Old");
		old.transform.position = new Vector3(0, 0, 9);
		Beat beat = Stage();
		Component at = beat.subPerformance;
		// The first copy goes to Spot, the second keeps the prefab's (1, 2, 3), and the
		// replacement takes Old's (0, 0, 9). Scenes B and D are additive, and C and D are async.
		Then<Instantiate>(ref at, s => { s.PrefabToInstantiate = crate.gameObject; s.Location = spot; });
		Then<Instantiate>(ref at).PrefabToInstantiate = crate.gameObject;
		Then<DestroyAndReplaceObject>(ref at, s => { s.ObjectToDestroy = old; s.ReplacementPrefab = crate.gameObject; });
		foreach (string scene in new[] { "A", "B", "C", "D" })
			Then<OpenScene>(ref at, s => { s.SceneName = scene; s.Additive = scene == "B" || scene == "D"; s.Asynchronous = scene == "C" || scene == "D"; });
		Go(beat);

		Frames(3);
		Assert.True(old == null);
		Assert.Equal(new[] { new Vector3(5, 0, 0), new Vector3(1, 2, 3), new Vector3(0, 0, 9) },
			Entity.GetEntitiesByTag("sj-crate").Select(c => c.transform.position));
		Assert.Equal(new[] { "A", "B (additive)", "C (async)", "D (additive, async)" }, Application.loadedLevels);
	}

	[Fact]
	public void SimpleMoveTakesItsActorToTheTarget()
	{
		Beat beat = Stage();
		CharacterController body = actor.gameObject.AddComponent<CharacterController>();
		beat.actingEntities.Add("owner");
		beat.actingRoles.Add("walker");
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(2, 0, 1);
		Component at = beat.subPerformance;
		// Halfway after 5 frames, at the target within 0.001 after 300, and only then does the
		// record step run.
		Then<SimpleMoveCharacterController>(ref at, s => { s.RoleToMove = "walker"; s.TargetMovePoint = target; s.MoveTimeTarget = 0.2f; });
		Then<ChangeIntRecordTo>(ref at, s => { s.Record = "sj/arrived"; s.NewValue = 1; });
		Go(beat);

		Frames(5);
		Assert.InRange(body.transform.position.x, 0.1f, 1.9f);
		Frames(300);
		Assert.True(Vector3.Distance(target.position, body.transform.position) <= 0.001f);
		Assert.Equal(1, Record("arrived"));
	}

	[Fact]
	public void PoolStepsAndItemNumber()
	{
		RecycleableItem spark = Step<RecycleableItem>(null);
		Host.KeepAsPrefab(spark.gameObject);
		RecyclingCentre pool = Add<RecyclingCentre>("SJ Sparks");
		pool.prefabToBuild = spark;
		// Two are built at first; the third spawn orders three more, so five exist and two sit
		// idle while three are active.
		pool.initialBuildOrder = 2;
		pool.additionalOrderAllotments = 3;
		Beat beat = Stage();
		Component at = beat.subPerformance;
		for (int i = 0; i < 3; i++)
			Then<SpawnFromRecycleCentre>(ref at, s => { s.recycleCentreName = "SJ Sparks"; s.location = new Vector3(i, 1, 0); });
		Then<Delay>(ref at).TimeDelay = 0.15f;
		// An unknown centre listed first does not stop SJ Sparks from being recycled. Afterwards
		// no item is active, and a missing centre counts 0 and logs a warning.
		Then<RecycleAll>(ref at).recycleCentreNames.AddRange(new[] { "SJ Nowhere", "SJ Sparks" });
		Go(beat);
		RecyclingCentreItemNumber count = Step<RecyclingCentreItemNumber>(null, c => { c.recyclingCentreName = "SJ Sparks"; c.countActive = false; });

		Frames(3, 0.1f);
		Assert.Equal(Around, EachAround(count, 2));
		count.countActive = true;
		Assert.Equal(Around, EachAround(count, 3));
		Assert.Equal(new Vector3(2, 1, 0), pool.Active[2].transform.position);
		Frames(1, 0.1f);
		Assert.Equal(Around, EachAround(count, 0));
		count.recyclingCentreName = "SJ Missing";
		Assert.Equal(Around, EachAround(count, 0));
		Assert.Contains("Warning: SJ Missing is not a valid recycling centre", Log);
	}

	// ---- Job 4, records ----

	[Fact]
	public void RecordSetterOpensABeatThatAddsToIt()
	{
		// The setter writes 2 only once frames run, so the record reads 0 before that. 2 is
		// greater than 1, so the beat engages and adds 3 to make 5. The actor's own records stay
		// untouched.
		Step<RecordSetter>(null, c => { c.RecordName = "sj/gate"; c.ValueToSet = 2; });
		Beat beat = Stage();
		Step<RecordInt>(beat.engageCondition, c => { c.RecordName = "sj/gate"; c.EvaluationType = IntEvalType.GreaterThan; c.Value = 1; });
		Step<ChangeIntRecordBy>(beat.subPerformance, s => { s.Record = "sj/gate"; s.NewValue = 3; });
		Go(beat);

		Assert.Equal(0, Record("gate"));
		Frames(3);
		Assert.Equal(5, Record("gate"));
		Assert.Equal(0, actor.records.ValueOfInt("sj/gate"));
	}

	[Fact]
	public void RecordsByPathPerLibraryTrueOnlyAtOne()
	{
		Entity one = MakeEntity("One");
		Entity two = MakeEntity("Two");
		// Paths are separate keys per library: "mood" under One reads 0 even though "mood/happy"
		// is 4, and Two's bool reads 1 as an int. ValueOfBool is true only for 1, so 2 and -1 both
		// read false.
		one.records.Set("mood/happy", 4);
		two.records.Set("mood", true);
		RecordsLibrary.GlobalSet("sj/mood/happy", 9);

		Assert.Equal(new[] { 4, 0, 0, 1, 9, 0 }, new[] { one.records.ValueOfInt("mood/happy"), one.records.ValueOfInt("mood"),
			two.records.ValueOfInt("mood/happy"), two.records.ValueOfInt("mood"),
			Record("mood/happy"), Record("mood/happy/deeper") });
		one.records.Set("two", 2);
		RecordsLibrary.GlobalSet("sj/minus", -1);
		Assert.True(two.records.ValueOfBool("mood"));
		Assert.False(one.records.ValueOfBool("two") || RecordsLibrary.GlobalValueOfBool("sj/minus"));
		Assert.True(one.records.Contains("mood/happy") && RecordsLibrary.GlobalContains("sj/minus"));
		Assert.False(one.records.Contains("mood/sad") || one.records.Contains("calm/sad") || RecordsLibrary.GlobalContains("sj/unheard"));
	}
}
