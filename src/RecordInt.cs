/*
 * Compares the global int record named RecordName with Value according to EvaluationType; the
 * actors are not used.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Int Record Check")]
public class RecordInt : Condition {
	public string RecordName;
	
	public IntEvalType EvaluationType;
	
	public int Value;
	
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		// Each case reads the record once; for example, a record of 5 with GreaterThan and Value 3
		// passes.
		switch (EvaluationType) {
		case IntEvalType.Equal:
			return RecordsLibrary.GlobalValueOfInt(RecordName) == Value;
		case IntEvalType.GreaterThan:
			return RecordsLibrary.GlobalValueOfInt(RecordName) > Value;
		case IntEvalType.LessThan:
			return RecordsLibrary.GlobalValueOfInt(RecordName) < Value;
		case IntEvalType.GreaterThanOrEqual:
			return RecordsLibrary.GlobalValueOfInt(RecordName) >= Value;
		case IntEvalType.LessThanOrEqual:
			return RecordsLibrary.GlobalValueOfInt(RecordName) <= Value;
		}
		
		// An enum value with no case here fails.
		return false;
	}
}
