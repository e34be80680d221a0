/*
 * Keeps three sliders and a colour in step. SetColor turns RGB into slider positions through
 * Colors, and any slider move turns all three back into a colour sent through onSliderChanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks a colour with hue, saturation and value sliders.
/// </summary>
public class ColorSliders : MonoBehaviour {
	public delegate void SliderChangedDelegate(Color color);
	public event SliderChangedDelegate onSliderChanged;

	public Slider hue;
	public Slider saturation;
	public Slider value;

	void Awake() {
		hue.onValueChanged.AddListener (HandleSliderChanged);
		saturation.onValueChanged.AddListener (HandleSliderChanged);
		value.onValueChanged.AddListener (HandleSliderChanged);
	}

	/// <summary>
	/// Setting each slider fires its onValueChanged, so listeners may see up to three colours, the
	/// first two only partly updated.
	/// </summary>
	public void SetColor(Color color) {
		float h, s, v;
		Colors.RGBToHSV (color, out h, out s, out v);
		hue.value = h;
		saturation.value = s;
		value.value = v;
	}

	void HandleSliderChanged(float sliderValue) {
		if (onSliderChanged != null)
			onSliderChanged (Colors.HSVToRGB (hue.value, saturation.value, value.value));
	}
}
