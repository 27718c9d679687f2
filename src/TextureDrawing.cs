/*
 * Fills a texture rectangle with transparent pixels; the change shows only after the caller calls
 * Apply on the texture.
 */
using UnityEngine;

public static class TextureDrawing {

	public static void Clear(Texture2D theTexture) {
		Clear(theTexture, 0, 0, theTexture.width, theTexture.height);
	}

	public static void Clear(Texture2D theTexture, int x, int y, int w, int h) {
		int arraySize = w*h;
		Color[] clear = new Color[arraySize];
		for (int i=0; i<arraySize; i++) {
			clear[i] = Color.clear;
		}
		theTexture.SetPixels(x, y, w, h, clear);
	}
}
