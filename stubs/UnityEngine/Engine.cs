// Stands in for the Unity engine's player loop: the host registers level builders, steps frames and
// broadcasts app events; scripts get their messages, coroutines and level loads as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float time; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<AsyncOperation> operations = new List<AsyncOperation>();
		internal static bool loading;
		static int frameCount;
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Level builders stand in for scenes: Application.LoadLevel(index) runs build.</summary>
		public static void RegisterLevel(int index, Action build) { levels[index] = build; }

		/// <summary>Keeps an object out of the scene as an asset, until Instantiate copies it.</summary>
		public static void MakePrefab(GameObject go) { go.prefab = true; }

		/// <summary>Clears the scene, time and input; prefs are cleared, or read back from their file as on a restart.</summary>
		public static void Reset(bool keepPrefs = false) {
			foreach (GameObject o in objects.ToArray()) {
				if (o.transform.parent == null) Destroy(o);
			}
			routines.Clear();
			operations.Clear();
			frameCount = 0;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Input.mousePosition = Vector3.zero;
			if (keepPrefs) PlayerPrefs.Load(); else PlayerPrefs.DeleteAll();
		}

		/// <summary>Sends a message such as OnApplicationPause or OnApplicationQuit to every active behaviour.</summary>
		public static void Broadcast(string message, params object[] args) {
			foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>()) Send(b, message, args);
		}

		/// <summary>One frame of the given length: Start, Update, physics, coroutines, LateUpdate.</summary>
		public static void Step(float seconds) {
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Behaviour[] behaviours = Object.FindObjectsOfType<Behaviour>();
			foreach (Behaviour b in behaviours) {
				if (Running(b) && !b.started) { b.started = true; Send(b, "Start"); }
			}
			foreach (Behaviour b in behaviours) {
				if (Running(b)) Send(b, "Update");
			}
			// Physics here only adds velocity times the frame's time to position, once per frame
			// after Update, and no FixedUpdate is sent, unlike Unity, which steps physics and
			// FixedUpdate on a fixed timestep.
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				body.transform.position += body.velocity * Time.deltaTime;
			}
			foreach (Routine r in routines.ToArray()) {
				if (routines.Contains(r) && frameCount >= r.frame && Time.time >= r.time && !Advance(r)) routines.Remove(r);
			}
			foreach (Behaviour b in behaviours) {
				if (Running(b)) Send(b, "LateUpdate");
			}
			foreach (AsyncOperation operation in operations.ToArray()) operation.Advance();
		}

		static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.live; }

		// Looked up along the class chain, so a base class's private method runs too.
		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo method;
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out method)) {
				for (Type t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
				}
				methods[(type, message)] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Awaken(Component c) {
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed) Send(c, "OnEnable");
		}

		internal static void Activate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (!c.destroyed && go.activeInHierarchy) Awaken(c);
			}
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
			}
		}

		internal static void Deactivate(GameObject go) {
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && c.awoken) Send(c, "OnDisable");
				routines.RemoveAll(r => r.owner == c);
			}
		}

		/// <summary>
		/// Takes effect at once and sends no OnDestroy, unlike Unity, which defers destruction to
		/// the end of the frame and then calls OnDestroy.
		/// </summary>
		internal static void Destroy(Object target) {
			if (target == null) return;
			GameObject go = target as GameObject;
			if (go == null) {
				Component c = (Component)target;
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && c.awoken && c.gameObject.live) Send(c, "OnDisable");
				routines.RemoveAll(r => r.owner == c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.live) Deactivate(go);
			go.transform.parent = null;
			Kill(go);
		}

		static void Kill(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				routines.RemoveAll(r => r.owner == c);
			}
			foreach (Transform child in go.transform) Kill(child.gameObject);
		}

		// Copies the object and its children with every serialized field; references into the original
		// point at their copies. The copy then wakes like any new object.
		internal static Object Instantiate(Object original) {
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						// A game script's private fields are never copied, even those marked
						// SerializeField, which Unity does copy.
						if (f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !(t.Namespace ?? "").StartsWith("UnityEngine")) continue;
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
			}
			if (copy.live) Activate(copy);
			return component != null ? map[component] : copy;
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			foreach (Component c in source.components) {
				map[c] = c is Transform ? copy.transform : copy.Attach(c.GetType());
			}
			foreach (Transform child in source.transform) Clone(child.gameObject, map).transform.parent = copy.transform;
			copy.active = source.active;
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!(o is null) && map.ContainsKey(o)) return map[o];
			Array array = value as Array;
			if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
			return copy;
		}

		// As in the engine, a behaviour on an inactive object starts none.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Engine > can't start a coroutine on inactive " + owner.gameObject.name); return; }
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		// Runs to the next yield: WaitForSeconds waits that much scaled time, anything else a frame.
		static bool Advance(Routine r) {
			if (!r.body.MoveNext()) return false;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frameCount + 1;
			r.time = wait != null ? Time.time + wait.seconds : 0;
			return true;
		}

		/// <summary>
		/// The load happens during the call, unlike Unity's LoadLevel, which completes on the next
		/// frame.
		/// </summary>
		internal static void LoadLevel(int index, bool additive) {
			if (!additive) {
				foreach (GameObject o in objects.ToArray()) {
					if (o.transform.parent == null && !o.keep && !o.prefab && !o.destroyed) Destroy(o);
				}
			}
			int first = objects.Count;
			loading = true;
			try {
				levels[index]();
			} finally {
				loading = false;
			}
			foreach (GameObject o in objects.Skip(first).ToArray()) {
				if (o.transform.parent == null && o.live) Activate(o);
			}
		}
	}

	public class AsyncOperation {
		internal int level;
		internal bool additive;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		// Progress rises each frame; the level loads once it reaches 0.9.
		internal void Advance() {
			progress += 0.3f;
			if (progress < 0.9f) return;
			Engine.operations.Remove(this);
			Engine.LoadLevel(level, additive);
			progress = 1;
			isDone = true;
		}
	}

	public static class Application {
		public static void LoadLevel(int index) { Engine.LoadLevel(index, false); }
		public static void LoadLevelAdditive(int index) { Engine.LoadLevel(index, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadAsync(index, true); }
		static AsyncOperation LoadAsync(int index, bool additive) {
			AsyncOperation operation = new AsyncOperation { level = index, additive = additive };
			Engine.operations.Add(operation);
			return operation;
		}
	}

	public static class Resources {
		/// <summary>
		/// Does nothing and returns nothing, unlike Unity, which unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Advance treats it as a one-frame wait, unlike Unity, which resumes after the next fixed
	/// physics step.
	/// </summary>
	public class WaitForFixedUpdate {}
}
