/*
 * Measures the straight-line distance between the positions of two actors looked up by role, with
 * any flagged axes zeroed first, and compares it with distanceToCompare.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Evaluates the expression |distance(me, other)| ?? x or if any of the dimensions is
/// flattened then the calculation may be slightly different.
/// </summary>
public class DistanceBetween : Condition {
	public string roleOfFirst;
	public string roleOfSecond;
	
	public IntEvalType evalType = IntEvalType.GreaterThan;
	
	public float distanceToCompare = 1.0f;
	
	public bool flattenX = false;
	public bool flattenY = true;
	public bool flattenZ = false;
	
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		// Both role names must be keys in the actors dictionary, or the indexer throws
		// KeyNotFoundException.
		Vector3 displacement = actors[roleOfFirst].MyTransform.position - actors[roleOfSecond].MyTransform.position;
		if (flattenX)
			displacement.x = 0.0f;
		if (flattenY)
			displacement.y = 0.0f;
		if (flattenZ)
			displacement.z = 0.0f;
		// For example, positions (3,5,4) and (0,0,0) with the default flattenY give (3,0,4), so
		// the distance is 5.
		float distance = displacement.magnitude;
		
		switch (evalType) {
		case IntEvalType.Equal:
			return distance == distanceToCompare;
		case IntEvalType.GreaterThan:
			return distance > distanceToCompare;
		case IntEvalType.LessThan:
			return distance < distanceToCompare;
		case IntEvalType.GreaterThanOrEqual:
			return distance >= distanceToCompare;
		case IntEvalType.LessThanOrEqual:
			return distance <= distanceToCompare;
		}
		// Any evaluation type without a case here fails.
		return false;
	}
}
