/*
 * Reuses And's Children list and child upkeep but joins the results with OR.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Performs an OR operation on children.
/// </summary>
[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Or")]
public class Or : And {
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		// An Or with no children evaluates true.
		bool passed = true;
		if (Children.Count > 0) {
            passed = Children[0].Evaluate(actors);
            for (int c = 1; c < Children.Count; c++) {
                // The || short-circuits, so children after the first passing one are not
                // evaluated.
                passed = passed || Children[c].Evaluate(actors);
            }
        }
        return passed;
	}
}
