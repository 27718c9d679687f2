/*
 * Destroys ObjectToDestroy, first spawning ReplacementPrefab at its position and rotation when one
 * is set. A null target does nothing. Returns timePassed unchanged.
 */
using UnityEngine;
using System;

[AddComponentMenu("Ganesha - Performances/Create Destroy Open/Destroy Object")]
public class DestroyAndReplaceObject : Performance {
	public GameObject ObjectToDestroy;
	public GameObject ReplacementPrefab;

	public override float LumpUpdate(float timePassed) {
		if (ObjectToDestroy != null) {
			if (ReplacementPrefab != null) {
				// Use the object's position and rotation - no offsets.
				GameObject.Instantiate(ReplacementPrefab, ObjectToDestroy.transform.position, ObjectToDestroy.transform.rotation);
			}
			
			GameObject.Destroy(ObjectToDestroy);
		}
		return timePassed;
	}
}
