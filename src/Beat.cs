using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A beat is a performance of performances. It evaluates its engage conditions to determine
/// whether it can be engaged and then if engaged it performs its subordinate performance. Further,
/// it evaluates the dismissal condition and determines whether or not it should be cancelled
/// or would have finished early.
/// </summary>
public class Beat : BeatRoot {
	/// <summary>
	/// Conditions which must be true before the beat can be engaged.
	/// </summary>
	public Condition engageCondition;
	/// <summary>
	/// Conditions which cause the beat to dismiss early.
	/// </summary>
	public Condition dismissCondition;
	/// <summary>
	/// The performance which comprises the beat.
	/// </summary>
	public Performance subPerformance;
	
	/// <summary>
	/// GUIDs which indicate the actors selected by the casting agent for this beat's performance.
	/// </summary>
	private List<Guid> _selectedActingCast;
	/// <summary>
	/// Actors selected by the casting agent for this beat's performance.
	/// </summary>
	private Dictionary<string,Entity> _actingEntitiesByRole;
	
	/// <summary>
	/// A string list of the GUIDs of all the candidates for this beat. The roles line up
	/// with the indices on <see cref="actingRoles"/>.
	/// </summary>
	public List<string> actingEntities = new List<string>();
	/// <summary>
	/// A string list of all the roles for the candidate actor GUIDs. The indices correct to the ones
	/// on <see cref="actingEntities"/>.
	/// </summary>
	public List<string> actingRoles = new List<string>();
	
	/// <summary>
	/// Meta data cache for this beat. This is the list of all performances contained in the beat.
	/// </summary>
	private List<Performance> _metaPerformanceList = new List<Performance>();
	/// <summary>
	/// Meta data for this beat. This is the list of sub-beats contained in the beat.
	/// </summary>
	private List<Beat> _metaSubBeatList = new List<Beat>();

	/// <summary>
	/// Generate the flat-file structures for this beat to use when it's
	/// actually called to be performed.
	/// </summary>
    public override void GenerateMetaData() {
    	// The walk below treats a Beat as a sub-beat with its own metadata, so the root
    	// performance must be a plain Performance.
    	if (subPerformance is Beat) {
    		throw new Exception("The root sub-performance of a beat is a beat. No no no.");
    	}
    	// Cleared first because Engage rebuilds these on every call.
    	_metaPerformanceList.Clear();
    	_metaSubBeatList.Clear();
    	
	   	_metaPerformanceList.AddRange(this.GetMetaDataAndSetOwningBeat(subPerformance));
    }
    
    /// <summary>
    /// Cache the meta data and also set the owning beat property on each performance contained in the beat.
    /// </summary>
    private List<Performance> GetMetaDataAndSetOwningBeat(Performance perf) {
    	// Walks depth-first over Next. Sub-beats keep their own lists and go in _metaSubBeatList,
    	// but the performances after them still belong here. Next links must not loop, or this
    	// recurses without end.
    	List<Performance> list = new List<Performance>();

    	// Also set on sub-beats. Their inner performances get the sub-beat as owner when it
    	// generates its own metadata.
    	perf.OwningBeat = this;
    	
		if (perf is Beat) {
			Beat sb = perf as Beat;
			_metaSubBeatList.Add(sb);
			sb.GenerateMetaData();
		}
		else {
			list.Add(perf);
		}
		
		foreach (Performance childPerf in perf.Next) {
			list.AddRange(GetMetaDataAndSetOwningBeat(childPerf));
		}
		
		return list;
    }
    
    /// <summary>
    /// Given the potential casts, generate the correct role dictionary to be used with those
    /// entities.
    /// </summary>
    private void GenerateActingEntitiesByRole() {
    	_actingEntitiesByRole = new Dictionary<string,Entity>(new MyStringComparer());
    	// Index a pairs role actingRoles[a] with the a-th actor of the cast. A repeated role makes
    	// Add throw.
    	for (int a = 0; a < _selectedActingCast.Count; a++) {
    		_actingEntitiesByRole.Add(actingRoles[a], Entity.GetEntityByGuid(_selectedActingCast[a]));
    	}
    }
    
	/// <summary>
	/// Gets a value indicating whether this instance is complete by evaluating all subordinate performances.
	/// </summary>
	public override bool Completed {
		get {
			// There is no early exit. With nothing cached, the beat reads as complete.
			bool state = true;
			
	    	foreach (Performance perf in _metaPerformanceList) {
	    		if (!perf.Completed)
	    			state = false;
	    	}
	    	
	    	foreach(Beat b in _metaSubBeatList) {
	    		if (!b.Completed) {
	    			state = false;
	    		}
	    	}
	    	return state;
		}
		set {
			// Setting goes through the sub-performance tree rather than the cached lists.
			subPerformance.SetCompletedRecursive(value);
		}
	}
	
	void Start() {
		// empty.
	}
		
	/// <summary>
	/// Engage the beat. This adds the beat's primary performance to the lump and assigns the
	/// beat to the actors in their respective roles.
	/// </summary>
	public override void Engage() {
		// Engage uses the cast left by the last successful EvaluateEngageCondition, so that call
		// must come first.
		VerifyRoles();
		
		GenerateMetaData();
		EngageActors();
		_actors = _actingEntitiesByRole;
		// Reset before handing to Lump; otherwise a rerun beat would read as already complete.
		subPerformance.SetCompletedRecursive(false);
		Lump.AddPerformance(subPerformance, _actingEntitiesByRole);
	}
	
	/// <summary>
	/// Sets the completed flag on the sub-performances recursively.
	/// </summary>
	/// <param name='completeOrNot'>
	/// <c>true</c> if this instance is to be considered completed; otherwise <c>false</c>.
	/// </param>
	public override void SetCompletedRecursive (bool completeOrNot)
	{
		// Sub-performances are set before the base call.
		subPerformance.SetCompletedRecursive(completeOrNot);
		base.SetCompletedRecursive(completeOrNot);
	}
	
	#region private functions

	/// <summary>
	/// Throws an exception if the number of roles does not match the number of actors or
	/// if two roles have the same name.
	/// </summary>
	private void VerifyRoles() {
		if (actingRoles.Count != actingEntities.Count)
			throw new Exception(this.name + " Error: The number of acting entities is not equal to the number of roles.");
		// Pairwise check; role names are compared with ==.
		for (int a = 0; a < actingRoles.Count - 1; a++) {
			for (int b = a + 1; b < actingRoles.Count; b++) {
				if (actingRoles[a] == actingRoles[b]) {
					throw new Exception(this.name + " Error: Two roles have the name " + actingRoles[a]);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the beat associated property of each actor in this beat as
	/// it is engaged in this beat -- unless the actor is already engaged in
	/// a non-completed beat that owns this one at some level.
	/// </summary>
	private void EngageActors() {
		for (int a = 0; a < _actingEntitiesByRole.Count; a++) {
			BeatRoot r = _actingEntitiesByRole[actingRoles[a]].BeatEngagedIn;
			// An actor held by an unfinished beat that owns this one stays with that beat.
			if ((r != null) && (!r.Completed) && (OwnedAtSomeLevelBy(r))) {
				continue;
			}
			_actingEntitiesByRole[actingRoles[a]].BeatEngagedIn = this;
			Lump.CastingLog("Engaging " + _actingEntitiesByRole[actingRoles[a]].name + 
				" in role " + actingRoles[a]);
		}
	}
		
	#endregion
	
	/// <summary>
	/// Evaluates whether the number of conditions evaluated to true for the engagement condition
	/// on the list of potential candidates. It returns
	/// true if it found a combination which worked and false otherwise.
	/// </summary>
	public override bool EvaluateEngageCondition() {
		// With no roles, the condition sees an empty dictionary, and a missing condition means
		// engage.
		if (actingEntities.Count == 0) {
			_selectedActingCast = new List<Guid>();
			GenerateActingEntitiesByRole();
			if (engageCondition != null)
				return engageCondition.Evaluate(_actingEntitiesByRole);
			return true;
		}
		
		Lump.CastingLog("Evaluating engage condition (" + this.gameObject.name + ")...");
		CastingAgent agent = new CastingAgent(actingEntities, owningEntity, this);
		
		// CastingAgent yields casts until null. The first cast that passes ends the search.
		while ((_selectedActingCast = agent.GetNextCast()) != null) {
			
			Lump.CastingLog("Possible cast found. Size " + _selectedActingCast.Count);
			
			// see if we need to bother with the conditions at all
			bool allActorsFree = true;
			for (int a = 0; a < _selectedActingCast.Count; a++) {
				BeatRoot br = Entity.GetEntityByGuid(_selectedActingCast[a]).BeatEngagedIn;
				if (br != null) {
					if (!(br.Completed) && !OwnedAtSomeLevelBy(br)) {
						allActorsFree = false;
						Lump.CastingLog("Actor " + Entity.GetEntityByGuid(_selectedActingCast[a]) + " is busy in beat " + br);
					}
				}
			}
			
			// if the actor is not engaged, we can process the conditions
			if (allActorsFree) {
				Lump.CastingLog("Evaluating conditions with this cast.");
				// Leaves _selectedActingCast and _actingEntitiesByRole at this cast for Engage.
				GenerateActingEntitiesByRole();
				if (engageCondition != null) {
					if (engageCondition.Evaluate(_actingEntitiesByRole)) {
						Lump.CastingLog("This cast will work for the beat " + this.name);
						return true;
					}
					else {
						Lump.CastingLog("This cast will NOT work for the beat " + this.name);
					}
				}
				else {
					// with no condition, then first cast will work
					return true;
				}
			}
		}
		
		// Every cast has been tried, so _selectedActingCast is null here.
		Lump.CastingLog("Failed for all possible casts.");
		return false;
	}
	
	/// <summary>
	/// Evaluates the dismiss condition and returns true if it ever returns true and false otherwise.
	/// </summary>
	public override bool EvaluateDismissCondition () {
		Lump.CastingLog("Evaluating dismiss condition (" + this.gameObject.name + ")...");
		// With no roles and no dismiss condition, the beat never dismisses.
		if (actingEntities.Count == 0) {
			_selectedActingCast = new List<Guid>();
			GenerateActingEntitiesByRole();
			if (dismissCondition != null)
				return dismissCondition.Evaluate(_actingEntitiesByRole);
			return false;
		}
		
		CastingAgent agent = new CastingAgent(actingEntities, owningEntity, this);
		// Unlike engaging, there is no busy check: any cast meeting the condition dismisses.
		while ((_selectedActingCast = agent.GetNextCast()) != null) {
			if (dismissCondition != null) {
				GenerateActingEntitiesByRole();
				if (dismissCondition.Evaluate(_actingEntitiesByRole))
					return true;
			}
			else {
				// A missing dismiss condition means never dismiss, whatever the cast.
				return false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Gets the sub performance.
	/// </summary>
	/// <returns>
	/// The sub performance.
	/// </returns>
	public Performance GetSubPerformance() {
		return subPerformance;
	}
	
	/// <summary>
	/// Ensures the children of the beat are correct according to the editor. This is used to
	/// generate the beat structure when it is first created in the editor or when it has changed
	/// in a major way.
	/// </summary>
	public override void EnsureChildrenAreCorrect() {
		// References to objects that are no longer direct children are dropped and re-found below.
		if ((subPerformance != null) && (subPerformance.transform.parent != this.gameObject.transform)) {
			subPerformance = null;
		}
		if (engageCondition != null && (engageCondition.transform.parent != this.gameObject.transform)) {
			engageCondition = null;
		}
		// The first child with a Condition fills engageCondition, and the first with a Performance
		// fills subPerformance. Sibling order decides which object lands in each slot.
		foreach (Transform t in this.transform) {
			Condition c = t.gameObject.GetComponent<Condition>();
			if (c != null && engageCondition == null) {
				engageCondition = c;
			}
			Performance p = t.gameObject.GetComponent<Performance>();
			if (p != null && subPerformance == null) {
				subPerformance = p;
			}
		}
		if (engageCondition != null) {
			engageCondition.EnsureChildrenAreCorrect();
		} else {
			// A new empty And is true, so a fresh beat engages with no conditions set.
			GameObject ecs = new GameObject("1. Engage Conditions");
			And comp = (And)ecs.AddComponent(typeof(And));
			engageCondition = comp;
			ecs.transform.parent = this.gameObject.transform;
		}
		
		if (dismissCondition != null) {
			dismissCondition.EnsureChildrenAreCorrect();
		} else {
			// AndDefaultFalse is false while empty, so a fresh beat never dismisses.
			GameObject dcs = new GameObject("2. Dismiss Conditions");
			AndDefaultFalse comp = (AndDefaultFalse)dcs.AddComponent(typeof(AndDefaultFalse));
			dismissCondition = comp;
			dcs.transform.parent = this.gameObject.transform;
		}
		
		if (subPerformance != null) {
			subPerformance.EnsureChildrenAreCorrect();
		} else {
			GameObject asp = new GameObject("3. Sub-Performances");
			Performance comp = (Performance)asp.AddComponent(typeof(Performance));
			subPerformance = comp;
			asp.transform.parent = gameObject.transform;
		}
		
		// add an empty next for convenience if there are none here
		if (this.Next.Count == 0) {
			GameObject nPerfs = new GameObject("4. Next Performances");
			Performance comp = (Performance)nPerfs.AddComponent(typeof(Performance));
			this.Next.Add(comp);
			nPerfs.transform.parent = this.gameObject.transform;
		} else {
			for (int a = 0; a < Next.Count; a++) {
				if (Next[a].transform.parent != this.transform) {
					Next.RemoveAt(a);
					a--;
					continue;
				}
				Next[a].EnsureChildrenAreCorrect();
			}
		}
	}
}
