/*
 * On each pooled start-up, passes a random hue, saturation 1.0 and a value from the brightness
 * range to Colours.HSLToRGB to tint the sprite.
 */
using UnityEngine;

public class StarRandomTint : StartUpShutDownBehaviour {
	public float minBrightness;
	public float maxBrightness;
	
	private tk2dSprite sprite;

	public override void OnStartUp(RecycleableItem ri, int seed) {
		base.OnStartUp(ri, seed);
		
		if (sprite == null) {
			sprite = GetComponent<tk2dSprite>();
		}
		if (sprite == null) {
			Debug.LogError("Expecting a sprite and did not find one.");
		}
		
				
		sprite.color = Colours.HSLToRGB(Random.value, 1.0, Random.Range(minBrightness, maxBrightness));
	}
}
