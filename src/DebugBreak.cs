/*
 * Pauses the editor with Debug.Break and returns timePassed unchanged.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Debug Break")]
public class DebugBreak : Performance {
    public override float LumpUpdate(float timePassed) {
		Debug.Break();
		return timePassed;
	}
}
