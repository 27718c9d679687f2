/*
 * Spawns PrefabToInstantiate at Location's position and rotation, or with the prefab's own values
 * when Location is unset. Returns timePassed unchanged.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Create Destroy Open/Instantiate")]
public class Instantiate : Performance {
	public GameObject PrefabToInstantiate;
	public Transform Location;

	public override float LumpUpdate(float timePassed) {
		if (Location != null) { 
			GameObject.Instantiate(PrefabToInstantiate, Location.position, Location.rotation);
		} else {
			GameObject.Instantiate(PrefabToInstantiate);
		}
		return timePassed;
	}
}
