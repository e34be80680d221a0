using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs. Each Set commits at once, except between StartBatchEditing and
/// EndBatchEditing, which commits once at the end.
/// </summary>
public static class PlayerPrefsExt {
	public enum PrefKeys {
		Language,
		LastCar,
		Money,
		MusicVolume,
		SfxVolume,
		QualityLevel,
		MissionsComplete,
		Location1,
		Location2
	}

	// Nested batches commit when the outermost one ends.
	static int batchDepth;

	/// <summary>
	/// int, float, string and bool (kept as an int). A missing key gives defaultValue.
	/// </summary>
	public static T Get<T>(string key, T defaultValue) {
		if (!PlayerPrefs.HasKey (key)) {
			return defaultValue;
		}

		object value;
		if (typeof(T) == typeof(int)) {
			value = PlayerPrefs.GetInt (key);
		} else if (typeof(T) == typeof(float)) {
			value = PlayerPrefs.GetFloat (key);
		} else if (typeof(T) == typeof(bool)) {
			value = PlayerPrefs.GetInt (key) != 0;
		} else {
			value = PlayerPrefs.GetString (key);
		}
		return (T)value;
	}

	public static T Get<T>(PrefKeys key, T defaultValue) {
		return Get<T> (key.ToString (), defaultValue);
	}

	public static void Set<T>(string key, T value) {
		object v = value;
		if (v is int) {
			PlayerPrefs.SetInt (key, (int)v);
		} else if (v is float) {
			PlayerPrefs.SetFloat (key, (float)v);
		} else if (v is bool) {
			PlayerPrefs.SetInt (key, (bool)v ? 1 : 0);
		} else {
			PlayerPrefs.SetString (key, v.ToString ());
		}

		if (batchDepth == 0) {
			SavePrefs ();
		}
	}

	public static void Set<T>(PrefKeys key, T value) {
		Set<T> (key.ToString (), value);
	}

	public static int GetInt(PrefKeys key, int defaultValue) {
		return Get<int> (key, defaultValue);
	}

	public static void SetInt(PrefKeys key, int value) {
		Set<int> (key, value);
	}

	/// <summary>
	/// Kept as the enum values joined by commas.
	/// </summary>
	public static void SetEnumArray<T>(string key, T[] values) {
		Set<string> (key, string.Join (",", System.Array.ConvertAll (values, v => System.Convert.ToInt32 (v))));
	}

	public static T[] GetEnumArray<T>(string key, T[] defaultValue) {
		string value = Get<string> (key, null);
		return value == null ? defaultValue : System.Array.ConvertAll (value.Split (new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), v => (T)System.Enum.ToObject (typeof(T), int.Parse (v)));
	}

	public static void StartBatchEditing() {
		batchDepth++;
	}

	public static void EndBatchEditing() {
		batchDepth--;
		if (batchDepth == 0) {
			SavePrefs ();
		}
	}

	public static void SavePrefs() {
		PlayerPrefs.Save ();
	}
}
