// Stands in for the Unity engine's UI, event and input-event modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): widgets keep their values and raise their events; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0> {
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour {
		protected virtual void Awake() {}
		/// <summary>
		/// This stub always reports a hit, unlike Unity, whose Graphic.Raycast returns false when
		/// the graphic is not active and enabled.
		/// </summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return true; }
		protected virtual void OnPopulateMesh(VertexHelper vh) {}
	}

	public class VertexHelper {
		public void Clear() {}
	}

	public class CanvasRenderer : Component {}

	public class Text : Graphic {
		public string text = "";
	}

	public class RawImage : Graphic {
		public Texture texture;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	/// <summary>Its value stays within 0..1; onValueChanged is raised when the value changes.</summary>
	public class Slider : Selectable {
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value {
			get { return current; }
			set {
				value = Mathf.Clamp01(value);
				if (value == current) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Toggle : Selectable {
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool isOn {
			get { return on; }
			set {
				if (value == on) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
