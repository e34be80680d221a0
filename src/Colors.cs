/*
 * Converts between RGB and hue, saturation and value with six-sector formulas. ColorSliders uses
 * both to move between a colour and its sliders.
 */
using UnityEngine;

/// <summary>
/// Hue, saturation and value, each 0..1.
/// </summary>
public static class Colors {
	public static void RGBToHSV(Color color, out float h, out float s, out float v) {
		float max = Mathf.Max (color.r, Mathf.Max (color.g, color.b));
		float min = Mathf.Min (color.r, Mathf.Min (color.g, color.b));
		float delta = max - min;

		v = max;
		s = max > 0 ? delta / max : 0;
		if (delta == 0) {
			h = 0;
		} else if (max == color.r) {
			h = (color.g - color.b) / delta / 6f;
		} else if (max == color.g) {
			h = ((color.b - color.r) / delta + 2f) / 6f;
		} else {
			h = ((color.r - color.g) / delta + 4f) / 6f;
		}
		h = h < 0 ? h + 1 : h;
	}

	public static Color HSVToRGB(float h, float s, float v) {
		// h % 1 wraps hue 1 back to red. For example, h 0.5, s 1, v 1 gives sector 3 and f 0, so
		// the result is Color (0, 1, 1).
		float sector = (h % 1f) * 6f;
		int i = Mathf.FloorToInt (sector);
		float f = sector - i;
		float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
		switch (i) {
			case 0: return new Color (v, t, p);
			case 1: return new Color (q, v, p);
			case 2: return new Color (p, v, t);
			case 3: return new Color (p, q, v);
			case 4: return new Color (t, p, v);
			default: return new Color (v, p, q);
		}
	}
}
