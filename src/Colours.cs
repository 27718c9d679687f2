/*
 * Static colour helpers that map a direction to a colour, convert between HSL and RGB, approximate
 * a red-yellow-blue mix and format colours as six-digit hex. Both HSL functions use hue,
 * saturation and lightness in the range 0 to 1.
 */
using System;
using UnityEngine;

public static class Colours {
	
	public static Color ColourFromNormal(Vector3 vector)
	{
		// Each normalized component lies in -1..1, and adding 1 then halving maps it to 0..1, so
		// (0,0,1) becomes (0.5,0.5,1).
		Vector3 normalizedVector = vector.normalized;
		normalizedVector.x++;
		normalizedVector.y++;
		normalizedVector.z++;
		
		normalizedVector.x *= 0.5f;
		normalizedVector.y *= 0.5f;
		normalizedVector.z *= 0.5f;
		
		return new Color(normalizedVector.x, normalizedVector.y, normalizedVector.z);
	}

	public static Color HSLToRGB(double h, double sl, double l) {
		double v;
		double r,g,b;
		
		r = l;
		g = l;
		b = l;
		// v is the largest RGB channel and m the smallest; for example l=0.25 and sl=0.5 give
		// v=0.375 and m=0.125. When v is 0 the result stays grey at l.
		v = (l <= 0.5) ? (l * (1.0 + sl)) : (l + sl - l * sl);
		if (v > 0)
		{
			double m;
			double sv;
			int sextant;
			double fract, vsf, mid1, mid2;

			m = l + l - v;
			sv = (v - m) / v;
			// Wraps hue into 0..1 and scales it to 0..6, so the integer part picks one of six
			// colour-wheel sectors and the fraction interpolates within that sector.
			h = (h - Math.Floor(h)) * 6.0;
			sextant = (int)h;
			fract = h-sextant;
			vsf = v * sv * fract;
			mid1 = m + vsf;
			mid2 = v - vsf;
			switch (sextant)
			{
			    case 0:
				    r = v;
				    g = mid1;
				    b = m;
				    break;
			    case 1:
				    r = mid2;
				    g = v;
				    b = m;
				    break;
			    case 2:
				    r = m;
				    g = v;
				    b = mid1;
				    break;
			    case 3:
				    r = m;
				    g = mid2;
				    b = v;
				    break;
			    case 4:
				    r = mid1;
				    g = m;
				    b = v;
				    break;
			    case 5:
				    r = v;
				    g = m;
				    b = mid2;
				    break;
			}
		}
		return new Color((float)r, (float)g, (float)b);
	}

	public static Color RYBtoRGB(float red, float yellow, float blue) {
		return new Color(Mathf.Clamp01 (red+yellow),yellow,blue);
	}

	// Outputs hue, saturation and lightness between 0.0-1.0.
	public static void RGBToHSL(Color rgb, out double h, out double s, out double l) {
		double r = rgb.r;
		double g = rgb.g;
		double b = rgb.b;	
		h = 0.0;
		s = 0.0;
		l = 0.0;
		double v = Math.Max(r,g);
		v = Math.Max(v,b);
		double m = Math.Min(r,g);
		m = Math.Min(m,b);
		l = (m + v) / 2.0;
		// Black exits early with hue and saturation left at 0, and so does grey at the next check,
		// which also avoids dividing by vm = 0.
		if (l <= 0.0) {
			return;
		}
		double vm = v - m;
		s = vm;
		if (s > 0.0) {
			s /= (l <= 0.5) ? (v + m) : (2.0 - v - m);
		}
		else {
			return;
		}
		double r2 = (v - r) / vm;
		double g2 = (v - g) / vm;
		double b2 = (v - b) / vm;
		// The hue sector is chosen by which channel holds the maximum, and r2, g2 and b2 place the
		// hue within that sector.
		if (r == v) {
			h = (g == m ? 5.0 + b2 : 1.0 - g2);
		}
		else if (g == v) {
			h = (b == m ? 1.0 + r2 : 3.0 - b2);
		}
		else {
			h = (r == m ? 3.0 + g2 : 5.0 - r2);
		}
		h /= 6.0;
	}
	
	public static string ColourToHex(Color32 colour)
	{
		return colour.r.ToString("X2") + colour.g.ToString("X2") + colour.b.ToString("X2");
	}
	
	public static string ColourToHex(Color colour)
	{
		// The cast truncates, so 0.999 * 255 = 254.7 becomes 254, written as FE.
		byte r = (byte)(colour.r * 255);
		byte g = (byte)(colour.g * 255);
		byte b = (byte)(colour.b * 255);
		
		return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
	}
}
