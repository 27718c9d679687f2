/*
 * On each pooled start-up, scales the sprite uniformly by a random factor between minScale and
 * maxScale, caching the tk2dSprite lookup.
 */
using UnityEngine;

public class StarRandomSize : StartUpShutDownBehaviour {
	private tk2dSprite sprite;
	public float minScale = 1.0f;
	public float maxScale = 8.0f;

	public override void OnStartUp(RecycleableItem ri, int seed) {
		base.OnStartUp(ri, seed);
		
		if (sprite == null) {
			sprite = GetComponent<tk2dSprite>();
		}
		if (sprite == null) {
			Debug.LogError("Expecting a sprite and did not find one.");
		}
		
		sprite.scale = Random.Range(minScale, maxScale)*Vector3.one;
	}
}
