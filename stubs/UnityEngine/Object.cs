// Stands in for the Unity engine (UnityEngine): objects, components and the hierarchy they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		[NonSerialized] internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object target) { Engine.Destroy(target); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static void DontDestroyOnLoad(Object target) {
			// Marks the root of the target's hierarchy as kept, so a child target keeps its whole
			// tree; Unity applies DontDestroyOnLoad only to root objects and warns when given a
			// child.
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.root.keep = true;
		}
		/// <summary>The components of type T on the scene's active objects.</summary>
		public static T[] FindObjectsOfType<T>() {
			return Engine.objects.Where(o => o.live).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab, keep, active = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal GameObject root { get { return transform.parent == null ? this : transform.parent.gameObject.root; } }
		// In the scene, active and not in the middle of a level load: only then are messages sent.
		internal bool live { get { return !destroyed && !Engine.loading && !root.prefab && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (value == active) return;
			if (!value && live) Engine.Deactivate(this);
			active = value;
			if (value && live) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(require.type) == null) AddComponent(require.type);
			}
			Component c = Attach(type);
			if (live) Engine.Awaken(c);
			return c;
		}
		internal Component Attach(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		/// <summary>
		/// This stub also searches inactive children, unlike Unity, whose GetComponentInChildren by
		/// default only returns components on active objects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found != null) break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
		}

		/// <summary>Finds an object by its path from a scene root, such as "Menu/Play".</summary>
		public static GameObject Find(string path) {
			// Here a name without '/' is matched only against scene roots, and inactive objects
			// are found too; Unity searches the whole hierarchy for such a name and returns only
			// active objects.
			string[] names = path.Split(new[] { '/' }, 2);
			GameObject root = Engine.objects.Find(o => o.transform.parent == null && !o.prefab && o.name == names[0]);
			if (root == null || names.Length == 1) return root;
			Transform found = root.transform.Find(names[1]);
			return found == null ? null : found.gameObject;
		}
	}

	public class Component : Object {
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && gameObject.live) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		[NonSerialized] Transform parentRef;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform parent {
			get { return parentRef; }
			set {
				if (parentRef != null) parentRef.children.Remove(this);
				parentRef = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform Find(string path) {
			Transform found = this;
			foreach (string childName in path.Split('/')) {
				found = found.children.Find(c => c.gameObject.name == childName);
				if (found == null) return null;
			}
			return found;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform {}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
