/*
 * A flower detail that takes its size multiplier and colours from the plant's properties. It
 * scales its inner, outer and glow sprites and its sphere collider by life and Maturity, and
 * pulses the glow sprite while fully mature and shown. Each sprite and the collider is optional
 * and checked for null before use. Init puts the petal sprites on the Flowers layer; PrepForShu
 * puts them on the Shu Blossoms layer and hides the glow.
 */
using UnityEngine;
public class PlantBudFlower : PlantBudDetail
{
    public int FlowerIndex { get; set; }
    public float Maturity { get; set; }           //0 is closed; 1 is open

    public const int MAX_FLOWERS_PER_PLANT = 7;

    private const float blossomScaleRate = 0.33f;
    private const float blossomScaleMin = 0.80f;
    private const float blossomScaleMax = 1.0f;
    private float blossomScaleCurrent = 1.0f;
    private bool blossomScaleUp = true;

    public SpriteRelativeScaler flowerInnerSprite;
    public SpriteRelativeScaler flowerOuterSprite;
    public SpriteRelativeScaler flowerGlowSprite;
    public SphereCollider mySphereCollider;

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd)
    {
        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);

        // Set after base Init, so the plant's flower size enters ActualScale from the next life
        // update onward.
        ScaleMultiplier = ThePlantProperties.sizeFlower;

        FlowerIndex = -1;

        SetColours();

        MyTransform.localScale = Vector3.one;

        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.gameObject.layer = LayerMask.NameToLayer("Flowers");
        }
        if(flowerOuterSprite != null)
        {
            flowerOuterSprite.gameObject.layer = LayerMask.NameToLayer("Flowers");
        }
    }

    ColourHSL _innerColourHSL;
    ColourHSL _outerColourHSL;
    ColourHSL _glowColourHSL;

    /// <summary>
    /// Builds three HSL colours from the plant's flower colours, passing each through Vary with
    /// colourFlowerHueRange and two zeros, and applies each to its sprite if present. It reads
    /// ThePlantProperties, so it must run after base.Init.
    /// </summary>
    public void SetColours()
    {
        _glowColourHSL = new ColourHSL(ThePlantProperties.colourFlowerBlossomGlow).Vary(ThePlantProperties.colourFlowerHueRange, 0, 0);
        _innerColourHSL = new ColourHSL(ThePlantProperties.colourFlowerA).Vary(ThePlantProperties.colourFlowerHueRange, 0, 0);
        _outerColourHSL = new ColourHSL(ThePlantProperties.colourFlowerB).Vary(ThePlantProperties.colourFlowerHueRange, 0, 0);
        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.SetColour(_innerColourHSL.ToRGB());
        }
        if (flowerOuterSprite != null)
        {
            flowerOuterSprite.SetColour(_outerColourHSL.ToRGB());
        }
        if (flowerGlowSprite != null)
        {
            flowerGlowSprite.SetColour(_glowColourHSL.ToRGB());
        }
    }

    public override void SetLifeMineInstant(float life)
    {
        base.SetLifeMineInstant(life);

        // Replaces the base log curve with a linear ramp that reaches 1 a fifth of the way through
        // the window; with a window of 0 to 1, life 0.1 gives 0.5. InverseLerp clamps, so past
        // LifeEnd this is 1 even after the base hid the flower.
        LocalScale = Mathf.InverseLerp(LifeStart, LifeStart + (LifeEnd - LifeStart) * 0.2f, life);
        // Maturity gates size, so a closed flower has zero-size sprites and collider. With
        // sizeFlower 1.5, ramp 1 and Maturity 0.5, the scale is 0.75 and the radius 0.375.
        float scaledScale = ActualScale * Maturity;
        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.SetRelativeScale(scaledScale);
        }
        if (flowerOuterSprite != null)
        {
            flowerOuterSprite.SetRelativeScale(scaledScale);
        }
        if (flowerGlowSprite != null)
        {
            flowerGlowSprite.SetRelativeScale(scaledScale);
        }
        if(mySphereCollider != null)
        {
            mySphereCollider.radius = 0.5f * scaledScale;
            // Shifts the centre back by the flower's world z, expressed in local axes, so the
            // collider sits near world z 0; this is exact only when no scaling applies.
            mySphereCollider.center = -MyTransform.InverseTransformDirection(new Vector3(0, 0, MyTransform.position.z));
        }
    }

    /// <summary>
    /// Sets sprite scales directly, ignoring life and Maturity and leaving the collider alone; the
    /// next SetLifeMineInstant overrides it.
    /// </summary>
    public void ForceSetScale(float scale)
    {
        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.SetRelativeScale(scale);
        }
        if (flowerOuterSprite != null)
        {
            flowerOuterSprite.SetRelativeScale(scale);
        }
        if (flowerGlowSprite != null)
        {
            flowerGlowSprite.SetRelativeScale(scale);
        }
    }

    public override void Animate(float twistVal, float health)
    {
        base.Animate(twistVal, health);

        if (Maturity == 1 && IsShown && flowerGlowSprite != null)
        {
            if (!flowerGlowSprite.gameObject.activeSelf)
            {
                flowerGlowSprite.gameObject.SetActive(true);
            }
            // The glow pulses between 0.8 and 1 at 0.33 per second, about 0.6 s each way, scaled
            // by sizeFlower but not by the life ramp.
            if (blossomScaleUp)
            {
                blossomScaleCurrent += Time.deltaTime * blossomScaleRate;
                if (blossomScaleCurrent >= blossomScaleMax)
                {
                    blossomScaleCurrent = blossomScaleMax;
                    blossomScaleUp = false;
                }
            }
            else
            {
                blossomScaleCurrent -= Time.deltaTime * blossomScaleRate;
                if (blossomScaleCurrent <= blossomScaleMin)
                {
                    blossomScaleCurrent = blossomScaleMin;
                    blossomScaleUp = true;
                }
            }
            flowerGlowSprite.SetRelativeScale(blossomScaleCurrent * ThePlantProperties.sizeFlower);
        }
        else if ((Maturity != 1 || !IsShown))
        {
            if (flowerGlowSprite != null && flowerGlowSprite.gameObject.activeSelf)
            {
                flowerGlowSprite.gameObject.SetActive(false);
            }
        }
    }

    public void PrepForShu()
    {
        if (flowerGlowSprite != null)
        {
            flowerGlowSprite.gameObject.SetActive(false);
        }
        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.gameObject.layer = LayerMask.NameToLayer("Shu Blossoms");
        }
        if (flowerOuterSprite != null)
        {
            flowerOuterSprite.gameObject.layer = LayerMask.NameToLayer("Shu Blossoms");
        }
    }

    protected override void Hide()
    {
        base.Hide();
        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.gameObject.SetActive(false);
        }
        if (flowerOuterSprite != null)
        {
            flowerOuterSprite.gameObject.SetActive(false);
        }
        if (flowerGlowSprite != null)
        {
            flowerGlowSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-enables the glow too; Animate switches it off again on its next call unless Maturity is
    /// 1.
    /// </summary>
    protected override void Show()
    {
        base.Show();
        if (flowerInnerSprite != null)
        {
            flowerInnerSprite.gameObject.SetActive(true);
        }
        if (flowerOuterSprite != null)
        {
            flowerOuterSprite.gameObject.SetActive(true);
        }
        if (flowerGlowSprite != null)
        {
            flowerGlowSprite.gameObject.SetActive(true);
        }
    }

    public override void EndLife()
    {
    }
}
