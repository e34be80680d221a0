// Stands in for the Unity engine's built-in components, assets, prefs, input and screen. Nothing is
// rendered or heard: each keeps the values that scripts set and read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float farClipPlane = 1000;
		public float[] layerCullDistances = new float[32];
		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }
	}

	public static class RenderSettings {
		public static bool fog;
	}

	public static class QualitySettings {
		public static float shadowDistance;
	}

	/// <summary>The engine moves its object by its velocity each frame; there is no other physics.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Renderer : Component {
		Material[] materials = new Material[0];
		/// <summary>The getter hands out a copy of the array, as the engine does.</summary>
		public Material[] sharedMaterials {
			get { return (Material[])materials.Clone(); }
			set { materials = (Material[])value.Clone(); }
		}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(string name = "Material") { this.name = name; }
		public Material(Material source) {
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		/// <summary>The clip played last.</summary>
		public AudioClip clip;
		public void PlayOneShot(AudioClip clip) {
			this.clip = clip;
			Debug.Log("AudioSource > played " + clip.name);
		}
	}

	/// <summary>An event of an animation state: the function that it calls on its object at a time.</summary>
	public class AnimationEvent {
		public float time;
		public string functionName;
		public int intParameter;
	}

	/// <summary>Plays a state by sending, as scaled time passes, the events that the host gave it.</summary>
	public class Animator : Behaviour {
		public Dictionary<string, AnimationEvent[]> states = new Dictionary<string, AnimationEvent[]>();
		string state;
		float stateTime;

		public void Play(string stateName) {
			state = stateName;
			stateTime = 0;
		}

		void Update() {
			if (state == null) return;
			float before = stateTime;
			stateTime += Time.deltaTime;
			foreach (AnimationEvent e in states[state]) {
				if (e.time >= before && e.time < stateTime) gameObject.SendMessage(e.functionName, e.intParameter);
			}
		}

		void OnDisable() { state = null; }
	}

	/// <summary>Kept in memory; Save writes them to a plain file (PLAYERPREFS_PATH, else playerprefs.txt) that the next run reads back.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values = Read();
		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; } }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save() {
			File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}

		internal static void Load() { values = Read(); }

		static Dictionary<string, object> Read() {
			Dictionary<string, object> read = new Dictionary<string, object>();
			if (!File.Exists(path)) return read;
			foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split(new[] { '\t' }, 3))) {
				if (line.Length < 3) continue;
				read[line[0]] = line[1] == "i" ? int.Parse(line[2], CultureInfo.InvariantCulture) : line[1] == "f" ? (object)float.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
			}
			return read;
		}
	}

	public struct Touch {
		public Vector2 position;
	}

	/// <summary>Set by the host.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	/// <summary>Set by the host.</summary>
	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		Dictionary<string, float> parameters = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
