/*
 * As a performance step, clears all of Lump's performances and returns timePassed unchanged.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Internal/Clear Performances")]
public class ClearPerformances : Performance {
	public override float LumpUpdate(float timePassed) {
		Lump.ClearAllPerformances();
		return timePassed;
	}
}
