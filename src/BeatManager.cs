/*
 * Keeps beats waiting on a heap and beats already engaged, and moves them along once per update.
 * Waiting beats are dropped when destroyed or dismissed, and otherwise engaged when their
 * condition holds, so dismissal is tested first. Engaged beats that complete hand their Next
 * performances and actors to Lump, and repeating ones go back on the heap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BeatManager
{
	List<BeatRoot> _beatHeap = new List<BeatRoot>();
	List<BeatRoot> _beatsEngaged = new List<BeatRoot>();

	public bool IsBeatHeaped(BeatRoot beat)
	{
		return _beatHeap.Contains(beat);
	}

	public bool IsBeatEngaged(BeatRoot beat)
	{
		return _beatsEngaged.Contains(beat);
	}

	public int NumberOfBeatsOnHeap
	{
		get { return _beatHeap.Count; }
	}

	public void ClearAllBeatsFromHeap()
	{
		_beatHeap.Clear();
	}

	public void AddBeatToHeap(BeatRoot beat)
	{
		beat.GenerateMetaData();
		_beatHeap.Add(beat);
		Lump.BeatLog("Beat heaped: " + beat);
	}

	public void Update(float timePassed)
	{
		// Look at all the beats on the heap and evaluate their conditions; engage if possible.
		for (int i = 0; i < _beatHeap.Count; ++i)
		{
			// Unity's == null also catches beats whose object has been destroyed.
			if (_beatHeap[i] == null || _beatHeap[i].gameObject == null)
			{
				_beatHeap.RemoveAt(i);
				--i;
			}
			else if (_beatHeap[i].EvaluateDismissCondition())
			{
				Lump.BeatLog("Beat dismissed: " + _beatHeap[i]);
				_beatHeap.RemoveAt(i);
				--i;
			}
			else if (_beatHeap[i].EvaluateEngageCondition())
			{
				Lump.BeatLog("Beat engaged: " + _beatHeap[i]);
				_beatsEngaged.Add(_beatHeap[i]);
				_beatHeap[i].Engage();
				_beatHeap.RemoveAt(i);
				--i;
			}
		}

		// Watch out for beats that have completed, and turn on the following performers.
		for (int i = 0; i < _beatsEngaged.Count; ++i)
		{
			if (_beatsEngaged[i].Completed)
			{
				Lump.BeatLog("Beat completed: " + _beatsEngaged[i]);
				foreach (Performance p in _beatsEngaged[i].Next)
				{
					Lump.AddPerformance(p, _beatsEngaged[i].Actors);
				}

				// A repeating beat is re-heaped, which regenerates its metadata, and it is
				// evaluated again from the next update.
				if (_beatsEngaged[i].repeat)
					AddBeatToHeap(_beatsEngaged[i]);
				_beatsEngaged.RemoveAt(i);
				--i;
			}
		}
	}


}
