/*
 * Compares Lump.NumberOfPerformancesUnderway with Value according to EvaluationType, reading the
 * count again for each evaluation.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Num Performances in Progress")]
public class PerformancesInProgress : Condition {
	public IntEvalType EvaluationType;
	public int Value;
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {
		// For example, LessThanOrEqual with Value 2 passes while 0, 1 or 2 performances are
		// underway and fails at 3.
		switch (EvaluationType) {
		case IntEvalType.Equal:
			return Lump.NumberOfPerformancesUnderway == Value;
		case IntEvalType.GreaterThan:
			return Lump.NumberOfPerformancesUnderway > Value;
		case IntEvalType.LessThan:
			return Lump.NumberOfPerformancesUnderway < Value;
		case IntEvalType.GreaterThanOrEqual:
			return Lump.NumberOfPerformancesUnderway >= Value;
		case IntEvalType.LessThanOrEqual:
			return Lump.NumberOfPerformancesUnderway <= Value;
		}
		
		// An enum value with no matching case fails.
		return false;
	}
}
