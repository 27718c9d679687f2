/*
 * Groups child beats so they act as one beat. An engage check picks the first child, in list
 * order, whose own condition holds and remembers its index. Engage and Completed then go to that
 * child, so the check must run first. Dismissal destroys each dismissed child's game object, and
 * the whole collection is dismissed once no children are left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BeatCollection : BeatRoot
{
	public List<BeatRoot> Beats = new List<BeatRoot>();
	int _selectedBeat = -1;

	override public bool Completed
	{
		get
		{
			// With no selection, including after a check that found nothing, the collection reads
			// as not completed.
			if (_selectedBeat >= 0)
				return Beats[_selectedBeat].Completed;
			else
				return false;
		}
		set
		{
			throw new Exception("What does it mean to set a beat collection to completed?");
		}
	}

	public override void Engage()
	{
		if (_selectedBeat < 0 || _selectedBeat >= Beats.Count)
			throw new Exception("Invalid beat! We should never engage without a valid selection.");

		Lump.BeatLog("Collection '" + gameObject.name + "' engaging '" + Beats[_selectedBeat].gameObject.name + "'.");
		Beats[_selectedBeat].Engage();
	}
	
	public override bool EvaluateDismissCondition()
	{
		for (int i = 0; i < Beats.Count; ++i)
		{
			if (Beats[i].EvaluateDismissCondition())
			{
				GameObject.Destroy(Beats[i].gameObject);
				Beats.RemoveAt(i);
				// Stepping back revisits the index that the next child has just shifted into.
				--i;
			}
		}
		return Beats.Count == 0;
	}

	public override bool EvaluateEngageCondition()
	{
		_selectedBeat = -1; // So the performance engine knows to wait.
		// Since the first match wins, the name order set by EnsureChildrenAreCorrect decides which
		// child goes first.
		for (int i = 0; i < Beats.Count; ++i)
		{
			if (Beats[i].EvaluateEngageCondition())
			{
				_selectedBeat = i;
				return true;
			}
		}
		return false;
	}

	public override void EnsureChildrenAreCorrect()
	{
		// First, make sure that each child is represented in this beat.
		foreach (Transform child in transform)
		{
			BeatRoot childBeat = child.gameObject.GetComponent<BeatRoot>();
			if (childBeat != null && !Beats.Contains(childBeat))
				Beats.Add(childBeat);
		}

		// Next, make sure all children are beats.
		for (int i = 0; i < Beats.Count; ++i)
		{
			// Drops destroyed entries and beats moved under another parent; each remaining child
			// then checks its own children in turn.
			if (Beats[i] == null || Beats[i].transform.parent != transform)
			{
				Beats.RemoveAt(i);
				--i;
			}
			else
			{
				Beats[i].EnsureChildrenAreCorrect();
			}
		}

		Beats.Sort(new BeatSorterByName());
	}

	public override void CorrectOwningEntity(Entity ourOwner)
	{
		base.CorrectOwningEntity(ourOwner);
		foreach (BeatRoot b in Beats)
			b.CorrectOwningEntity(ourOwner);
	}

	public override void GenerateMetaData()
	{
	}
}
