/*
 * Abstract base for beats, which are performances that wait on the heap until engaged. Init heaps
 * the beat. While the beat is heaped or engaged, LumpUpdate returns -1, which keeps it in the
 * performance list; once it is out of both, it hands on its time and ends.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public abstract class BeatRoot : Performance
{
	public bool repeat = false;
	public Entity owningEntity = null;

	public abstract bool EvaluateDismissCondition();

	public abstract bool EvaluateEngageCondition();

	public abstract void Engage();

	public abstract void GenerateMetaData();

	public override void Init(Dictionary<string, Entity> actors)
	{
		base.Init(actors);
		// Heaps the beat, where it waits for its engage condition.
		Lump.AddBeatToHeap(this);
	}

	public override float LumpUpdate(float timePassed)
	{
		if (Lump.IsBeatInHeap(this) || Lump.IsBeatEngaged(this))
			return -1;
		else
			return timePassed;
	}

	public virtual void Update()
	{
	}

	public virtual void CorrectOwningEntity(Entity ourOwner)
	{
		owningEntity = ourOwner;
	}

	public bool OwnedAtSomeLevelBy(BeatRoot possibleParent)
	{
		// Walks up the _owningBeat chain and returns true if possibleParent appears at any level.
		if (_owningBeat == possibleParent)
			return true;

		if (_owningBeat != null)
			return _owningBeat.OwnedAtSomeLevelBy(possibleParent);
		else
			return false;
	}
}
