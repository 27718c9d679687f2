/*
 * A leaf detail takes its size from the plant's leaf size and its colour from the plant's leaf
 * colour with a random hue shift. It applies both to every leaf sprite and to an optional
 * collider, and fades the sprites toward the dried colour as health drops. Init has to run before
 * the life and animate calls, because they read the colour and properties it sets.
 */
using UnityEngine;

public class PlantBudLeaf : PlantBudDetail {
    public Transform colliderTransform;
    private float capsuleBaseRadius;
    private float capsuleBaseHeight;

    private ColourHSL leafColourHSL;
    private Color leafColourRGB;

    public SpriteRelativeScaler[] leafSprites;

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd) {
        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);

        ScaleMultiplier = ThePlantProperties.sizeLeaf;
        SetColours();
    }

    private void SetColours() {
        // Only the first variation argument is non-zero, taken from colourLeafHueRange. The colour
        // is worked out once here, so a leaf keeps the same hue every frame afterwards.
        leafColourHSL = new ColourHSL(ThePlantProperties.colourLeaf).Vary(ThePlantProperties.colourLeafHueRange, 0f, 0f);
        leafColourRGB = leafColourHSL.ToRGB();

        for (int i = 0; i < leafSprites.Length; i++) {
            leafSprites[i].SetColour(leafColourRGB);
        }
    }

    public override void SetLifeMineInstant(float life) {
        base.SetLifeMineInstant(life);

        for (int i = 0; i < leafSprites.Length; i++) {
            leafSprites[i].SetRelativeScale(ThePlantProperties.sizeLeaf * LocalScale);
        }

        if (colliderTransform != null) {
            colliderTransform.localScale = Vector3.one * LocalScale * ThePlantProperties.sizeLeaf;
        }
    }

    public override void Animate(float twistVal, float health) {
        base.Animate(twistVal, health);
        
        for (int i = 0; i < leafSprites.Length; i++) {
            // Health 1 gives the leaf colour, and health 0 still keeps 30% of it. For example,
            // health 0.5 lerps 0.65 of the way from DRIED_COLOUR to the leaf colour.
            leafSprites[i].SetColour(Color.Lerp(DRIED_COLOUR, leafColourRGB, 0.3f + 0.7f * health));
        }
    }
	public override void EndLife() {
		
	}
}
