using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs active performances each frame; a performance ends when LumpUpdate returns zero or more.
/// </summary>
public class PerformanceManager
{
	List<Performance> _currentPerformances = new List<Performance>();
	Dictionary<Performance, float> _handedOn = new Dictionary<Performance, float>();


	public int NumberOfPerformances
	{
		get { return _currentPerformances.Count; }
    }


	public void ClearAllPerformances()
	{
		_currentPerformances.Clear();
	}

	public void AddPerformance(Performance performance, Dictionary<string, Entity> actors)
	{
		// Init runs before the performance is listed; a beat's Init heaps it.
		performance.Init(actors);
		_currentPerformances.Add(performance);
		Lump.PerformanceLog("Performance added: " + performance);
	}

	public float Update(float timePassed)
	{
		float t = timePassed;
		for (int i = 0; i < _currentPerformances.Count; ++i)
		{
			// A performance gets the frame time, or in the frame it starts the time its predecessor
			// handed on; the method returns the result of the last one only, or the input when the
			// list is empty.
			Performance current = _currentPerformances[i];
			float given;
			if (!_handedOn.Remove(current, out given))
				given = timePassed;
			t = current.LumpUpdate(given);
			if (t >= 0)
			{
				Lump.PerformanceLog("Performance ended: " + current);
				current.Completed = true;
				// ClearPerformances empties the list, itself included; the list starts again with its followers.
				if (_currentPerformances.Count == 0)
					i = 0;
				else
					_currentPerformances.RemoveAt(i);
				foreach (Performance p in current.Next)
        		{
					// Follow-on performances receive the finished one's actors; non-beat ones are
					// appended and may run later in this same loop.
					_handedOn[p] = t;
					Lump.AddPerformance(p, current.Actors);
				}

				--i;
			}
		}

		_handedOn.Clear();
		return t;
	}
}
