using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Performs an Algebraic AND on its childred. If the child variables are
/// x, y and z, this is equivalent to x * y * z == 1.
/// </summary>
public class And : Condition {
	public List<Condition> Children = new List<Condition>();
	
	public override void Start () {
		// Empty!
	}
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {
		bool passed = true;
        for (int c = 0; c < Children.Count; c++) {
            // With no children this stays true. Once one child fails, && skips the remaining ones.
            passed = passed && Children[c].Evaluate(actors);
        }
        return passed;
	}
	
	public override void EnsureChildrenAreCorrect() {
		// Adopts Condition components on direct child objects, without adding duplicates.
		foreach (Transform plausibleChild in this.transform) {
			Condition p = plausibleChild.gameObject.GetComponent<Condition>();
			if ((p != null) && (!Children.Contains(p)))
				Children.Add(p);
		}
		
		for (int a = 0; a < Children.Count; a++) {
			if (Children[a] == null) {
				// a-- rechecks the element that shifted into this index. Entries whose object now
				// has another parent are removed too.
				Children.RemoveAt(a);
				a--;
				continue;
			}
			else if (Children[a].transform.parent != this.transform) {
				Children.RemoveAt(a);
				a--;
				continue;
			}
			else {
				Children[a].EnsureChildrenAreCorrect();
			}
		}
	}
}
