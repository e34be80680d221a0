/*
 * Keeps one lazily created store of axis values and button flags that on-screen controls write and
 * other code reads through static accessors. Values persist until overwritten, so a button that is
 * never released stays reported as pressed.
 */
using System;

public class VirtualInput {
	private static VirtualInput _instance;

	private float[] axisData;
	private bool[]	buttonData;

	private int axisCount;
	private int buttonCount;

	private VirtualInput() {
		// The arrays are sized from the enum member counts, so casting an enum value to int as an
		// index only works while the enums keep consecutive values starting at zero.
		axisCount = Enum.GetValues(typeof(Axis)).Length;
		axisData = new float[axisCount];
		for (var i = 0; i < axisCount; i++) {
			axisData[i] = 0f;
		}

		buttonCount = Enum.GetValues(typeof(Button)).Length;
		buttonData = new bool[buttonCount];
		for (var i = 0; i < buttonCount; i++) {
			buttonData[i] = false;
		}
	}

	private static VirtualInput instance {
		get {
			// The store is created on first use of any static accessor.
			if (_instance == null) { _instance = new VirtualInput(); }
			return _instance;
		}
	}

	public static float GetAxis(Axis axis) {
		return instance.axisData[(int)axis];
	}

	public static void SetAxis(Axis axis, float value) {
		instance.axisData[(int)axis] = value;
	}

	public static bool GetButton(Button button) {
		return instance.buttonData[(int)button];
	}

	public static void SetButton(Button button, bool value) {
		instance.buttonData[(int)button] = value;
	}

	public enum Axis {
		Vertical,
		Horizontal,
		LookVertical,
		LookHorizontal
	}

	public enum Button {
		SteerLeft,
		SteerRight,
		Accel,
		Brake,
		Ebrake,
		Boost
	}
}
