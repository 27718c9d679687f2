using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs active performances each frame; a performance ends when LumpUpdate returns zero or more.
/// </summary>
public class PerformanceManager
{
	List<Performance> _currentPerformances = new List<Performance>();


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
		// Init runs before the performance is listed; a beat's Init heaps and engages it.
		performance.Init(actors);
		_currentPerformances.Add(performance);
		Lump.PerformanceLog("Performance added: " + performance);
	}

	public float Update(float timePassed)
	{
		float t = timePassed;
		for (int i = 0; i < _currentPerformances.Count; ++i)
		{
			// Every performance gets the full frame time; the method returns the result of the
			// last one only, or the input when the list is empty.
			t = _currentPerformances[i].LumpUpdate(timePassed);
			if (t >= 0)
			{
				Lump.PerformanceLog("Performance ended: " + _currentPerformances[i]);
				_currentPerformances[i].Completed = true;
				foreach (Performance p in _currentPerformances[i].Next)
        		{
					// Follow-on performances receive the finished one's actors; non-beat ones are
					// appended and may run later in this same loop.
					Lump.AddPerformance(p, _currentPerformances[i].Actors);
				}

				_currentPerformances.RemoveAt(i);
				--i;
			}
		}

		return t;
	}
}
