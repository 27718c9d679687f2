/*
 * Hosts the single active beat and performance engine and exposes it through static methods. The
 * first Lump to start becomes active, and any later one deactivates its own game object. The
 * static accessors call VerifyLump and throw while no Lump is active. The log methods read
 * _activeLump directly, so they also need an active Lump.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Lump : MonoBehaviour
{
	static Lump _activeLump;
	public BeatRoot openingBeat;
	public bool showBeatLog = true;
	public bool showPerformanceLog = true;
	public bool showCastingLog = true;

	protected BeatManager beatManager = new BeatManager();
	protected PerformanceManager performanceManager = new PerformanceManager();


	static public bool IsInitialised
	{
		get { return _activeLump != null; }
	}

	static public bool IsBeatInHeap(BeatRoot beat)
	{
		VerifyLump();
		return _activeLump.beatManager.IsBeatHeaped(beat);
	}

	static public bool IsBeatEngaged(BeatRoot beat)
	{
		VerifyLump();
		return _activeLump.beatManager.IsBeatEngaged(beat);
	}

	static public void AddBeatToHeap(BeatRoot beat)
	{
		VerifyLump();
		_activeLump.beatManager.AddBeatToHeap(beat);
	}

	static public void AddPerformance(Performance perf, Dictionary<string, Entity> actors)
	{
		VerifyLump();

        // Beats go straight onto the heap without Init and never join the performance list;
        // everything else is initialised and listed.
        if (perf is BeatRoot)
        {
	    	AddBeatToHeap((BeatRoot)perf);
        }
        else
        {
            _activeLump.performanceManager.AddPerformance(perf, actors);
        }
	}

	static public int NumberOfBeatsInHeap
	{
		get
		{
			VerifyLump();
			return _activeLump.beatManager.NumberOfBeatsOnHeap;
		}
	}

	static public int NumberOfPerformancesUnderway
	{
		get
		{
			VerifyLump();
			return _activeLump.performanceManager.NumberOfPerformances;
		}
	}

	static public void ClearAllBeatsFromHeap()
	{
		VerifyLump();
		_activeLump.beatManager.ClearAllBeatsFromHeap();
	}

	static public void ClearAllPerformances()
	{
		VerifyLump();
		_activeLump.performanceManager.ClearAllPerformances();
	}

	static public void BeatLog(string message)
	{
		if (_activeLump.showBeatLog)
			print(message);
	}

	static public void PerformanceLog(string message)
	{
		if (_activeLump.showPerformanceLog)
			print(message);
	}

	static public void CastingLog(string message)
	{
		if (_activeLump.showCastingLog)
			print(message);
	}

	static private void VerifyLump()
	{
		if (_activeLump == null)
			throw new Exception("No Lump has been added to the game. Add a Lump, you lump!");
	}


	private void Start()
	{
		if (_activeLump != null)
		{
			// We already have a lump!
			gameObject.SetActive(false);
		}
		else
		{
			_activeLump = this;
		}

		// This runs for a duplicate as well, adding its opening beat to the active Lump's heap.
		if (openingBeat != null)
		{
            _activeLump.beatManager.AddBeatToHeap(openingBeat);
		}
    }

	private void Update()
	{
		// Beats update first, so performances queued by beats that complete this frame also run in
		// this frame.
		float t = Time.deltaTime;
		beatManager.Update(t);
		performanceManager.Update(t);
	}
}
