using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Performs an And operation, but evaluates to false if it has no children.
/// </summary>
[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "And (Default False)")]
public class AndDefaultFalse : And {
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {
        // Unlike And, an empty list is false. New dismiss conditions use this, so a beat with none
        // never dismisses.
        if (Children.Count == 0)
            return false;
        return base.InternalEvaluate(actors);
	}
}
