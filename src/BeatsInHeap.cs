/*
 * Compares Lump.NumberOfBeatsInHeap with Value using the configured EvaluationType; the result is
 * then flipped by the inherited Not flag when set.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Beat Is in Heap")]
public class BeatsInHeap : Condition {
	public IntEvalType EvaluationType;
	public int Value;
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {
		// For example, GreaterThan with Value 0 passes as soon as one beat is counted.
		switch (EvaluationType) {
		case IntEvalType.Equal:
			return Lump.NumberOfBeatsInHeap == Value;
		case IntEvalType.GreaterThan:
			return Lump.NumberOfBeatsInHeap > Value;
		case IntEvalType.LessThan:
			return Lump.NumberOfBeatsInHeap < Value;
		case IntEvalType.GreaterThanOrEqual:
			return Lump.NumberOfBeatsInHeap >= Value;
		case IntEvalType.LessThanOrEqual:
			return Lump.NumberOfBeatsInHeap <= Value;
		}
		
		// Reached only by an enum value with no case above, which never passes.
		return false;
	}
}
