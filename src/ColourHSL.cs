/*
 * Holds a colour as hue, saturation and lightness, converted to and from RGB through Colours, and
 * makes random variants with Vary.
 */
using UnityEngine;

public struct ColourHSL {

    public double h;
    public double s;
    public double l;

    public ColourHSL(Color colourRGB) {
        Colours.RGBToHSL(colourRGB, out h, out s, out l);
    }

    public Color ToRGB() {
        return Colours.HSLToRGB(h, s, l);
    }

    public ColourHSL Vary(float hRange, float sRange, float lRange) {
        // Each component moves by a random amount of up to half its range either way, so hRange
        // 0.2 shifts hue by at most 0.1 before MathHelpers.Wrap01.
        return new ColourHSL() {
            h = MathHelpers.Wrap01((float)h + Mathf.Lerp(-hRange, hRange, Random.value) * 0.5f),
            s = MathHelpers.Wrap01((float)s + Mathf.Lerp(-sRange, sRange, Random.value) * 0.5f),
            l = MathHelpers.Wrap01((float)l + Mathf.Lerp(-lRange, lRange, Random.value) * 0.5f)
        };
    }
}
