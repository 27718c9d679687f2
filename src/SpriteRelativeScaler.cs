/*
 * Sets a tk2dSprite's colour, and its scale as a multiple of the scale it had on first use.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class SpriteRelativeScaler : MonoBehaviour {

    private tk2dSprite mySprite;

    private Vector3 baseScale;

    public void SetRelativeScale(float scale) {
        EnsureInit();
        mySprite.scale = baseScale * scale;
    }

    public void SetColour(Color colour) {
        EnsureInit();
        mySprite.color = colour;
    }

    private void EnsureInit() {
        if (mySprite == null) {
            mySprite = GetComponent<tk2dSprite>();
            // The base scale is captured once, so calls do not compound: a base of (2,2,1) with
            // 0.5 gives (1,1,0.5).
            baseScale = mySprite.scale;
        }
    }
}
