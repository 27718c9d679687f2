using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Conditions are evaluated at the start of certain beats to verify that the beat should continue its action.
/// </summary>
public class Condition : MonoBehaviour {

	public virtual void Start() {}

	public bool Evaluate(Dictionary<string,Entity> actors) {
		// Not inverts whatever the subclass returns. The base returns false, so a bare Condition
		// with Not set is always true.
		if (Not)
			return !InternalEvaluate(actors);
		else
			return InternalEvaluate(actors);
	}
	
	/// <summary>
	/// Gets a value indicating whether the condition should evaluate not-true.
	/// </summary>
	public bool Not;
	
	protected virtual bool InternalEvaluate(Dictionary<string,Entity> actors) {
		return false;
	}
	
	public virtual void EnsureChildrenAreCorrect() {
		// this is an extension point
	}
}
