/*
 * Base node of a performance tree. Each node holds its children in Next, plus a completion flag,
 * an owning beat and the actor table given to Init. Subclasses shown return timePassed or leftover
 * time when done, and −1 while running; this base returns 0. EnsureChildrenAreCorrect rebuilds
 * Next from the Transform hierarchy, and SetCompletedRecursive marks a whole subtree.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Null Performance")]
public class Performance : MonoBehaviour {
	private bool _completed = false;
	public virtual bool Completed {
		get {
			return _completed;
		}
		set {
			_completed = value;
		}
	}
	
	protected Beat _owningBeat = null;
	public Beat OwningBeat {
		get { 
			return _owningBeat;
		}
		set {
			_owningBeat = value;
		}
	}

	protected Dictionary<string, Entity> _actors = null;
	public Dictionary<string, Entity> Actors {
		get {
			return _actors;
		}
	}

	public List<Performance> Next = new List<Performance>();

	public virtual float LumpUpdate(float timePassed) {
		return 0.0f;
	}

	public virtual void Init(Dictionary<string, Entity> actors) {
		_actors = actors;
	}

	public virtual void SetCompletedRecursive(bool completeOrNot) {
		// Writes the field directly, bypassing any override of Completed, then marks every node
		// reachable through Next.
		this._completed = completeOrNot;
		for (int i = 0; i < Next.Count; i++) {
			this.Next[i].SetCompletedRecursive(completeOrNot);
		}
	}

	public virtual void EnsureChildrenAreCorrect() {
		if (Next == null) {
			return;
		}

		// look for transforms with this component
		foreach (Transform childTransform in this.transform) {
			Performance childPerformance = childTransform.gameObject.GetComponent<Performance>();
			if (childPerformance != null && !Next.Contains(childPerformance)) {
				Next.Add(childPerformance);
			}
		}

		// look for broken components.
		for (int i = 0; i < Next.Count; i++) {
			// Drops destroyed entries and those no longer directly under this object, so Next
			// mirrors the hierarchy. The i-- rechecks the shifted slot; surviving entries are
			// processed the same way in turn.
			if (Next[i] == null || Next[i].transform.parent != this.transform) {
				Next.RemoveAt(i);
				i--;
			} else {
				Next[i].EnsureChildrenAreCorrect();
			}
		}
	}
}
