/*
 * As a performance step, empties Lump's beat heap and returns timePassed unchanged.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Internal/Clear Beat Heap")]
public class ClearBeatHeap : Performance {
	public override float LumpUpdate(float timePassed) {
		Lump.ClearAllBeatsFromHeap();
		return timePassed;
	}
}
