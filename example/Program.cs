// The host: boots the game on the engine stand-in, then turns typed commands into what a player's
// clicks, drags, triggers and the app's life would send, stepping a frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
	public const float frame = 1 / 30f;
	static readonly string[] objectCommands = { "click", "toggle", "slide", "press", "release", "send" };

	static void Main() {
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			if (!Run (line)) return;
		}
	}

	/// <summary>
	/// Loads the boot scene, whose GameRoot goes on to the menu.
	/// </summary>
	public static void Boot() {
		Scenes.Register ();
		Application.LoadLevel (0);
		Wait (0.5f);
	}

	/// <summary>
	/// Runs one command and steps a frame; false once the app has quit.
	/// </summary>
	public static bool Run(string line) {
		string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		GameObject target = null;
		if (words.Length == 0) return true;
		if (objectCommands.Contains (words[0]) && (words.Length < 2 || (target = GameObject.Find (words[1])) == null)) {
			Debug.Log ("Host > no such object: " + line);
			return true;
		}
		PointerEventData pointer = new PointerEventData { position = Input.mousePosition };
		switch (words[0]) {
			case "click":
				Button button = target.GetComponent<Button> ();
				if (target.activeInHierarchy && button.interactable) button.onClick.Invoke ();
				else Debug.Log ("Host > can't click " + words[1]);
				break;
			case "toggle":
				Toggle toggle = target.GetComponent<Toggle> ();
				toggle.isOn = !toggle.isOn;
				break;
			case "slide":
				target.GetComponent<Slider> ().value = Number (words[2]);
				break;
			case "press":
				if (words.Length > 3) Input.mousePosition = pointer.position = new Vector2 (Number (words[2]), Number (words[3]));
				foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler> ()) handler.OnPointerDown (pointer);
				break;
			case "drag":
				Input.mousePosition = new Vector2 (Number (words[1]), Number (words[2]));
				break;
			case "release":
				foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler> ()) handler.OnPointerUp (pointer);
				break;
			case "send":
				Send (target, words[2], words.Length > 3 ? words[3] : null);
				break;
			case "wait":
				Wait (Number (words[1]));
				break;
			case "pause":
			case "resume":
				Engine.Broadcast ("OnApplicationPause", words[0] == "pause");
				break;
			case "quit":
				Engine.Broadcast ("OnApplicationQuit");
				return false;
			case "show":
				foreach (Text text in Object.FindObjectsOfType<Text> ().Where (text => text.text != "")) Console.WriteLine (PathOf (text.transform) + ": " + text.text);
				break;
			default:
				Debug.Log ("Host > unknown command: " + line);
				break;
		}
		Engine.Step (frame);
		return true;
	}

	public static void Wait(float seconds) {
		for (float waited = 0; waited < seconds; waited += frame) Engine.Step (frame);
	}

	/// <summary>
	/// A scene's event wiring or a trigger: the first method of that name on the object's components
	/// that takes the argument, a number, a word or an object's path.
	/// </summary>
	static void Send(GameObject target, string method, string arg) {
		foreach (Component component in target.GetComponents<Component> ()) {
			foreach (MethodInfo m in component.GetType ().GetMethods ().Where (m => m.Name == method && m.GetParameters ().Length == (arg == null ? 0 : 1))) {
				object value = arg == null ? null : Convert (arg, m.GetParameters ()[0].ParameterType);
				if (arg != null && value == null) continue;
				m.Invoke (component, arg == null ? null : new[] { value });
				return;
			}
		}
		Debug.Log ("Host > nothing on " + target.name + " takes " + method + " " + arg);
	}

	static object Convert(string arg, Type type) {
		GameObject found = GameObject.Find (arg);
		if (type == typeof(GameObject)) return found;
		if (typeof(Component).IsAssignableFrom (type)) return found == null ? null : found.GetComponent (type);
		if (type.IsEnum) return Enum.IsDefined (type, arg) ? Enum.Parse (type, arg) : null;
		try {
			return System.Convert.ChangeType (arg, type, CultureInfo.InvariantCulture);
		} catch (FormatException) {
			return null;
		}
	}

	static float Number(string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static string PathOf(Transform t) {
		return t.parent == null ? t.gameObject.name : PathOf (t.parent) + "/" + t.gameObject.name;
	}
}
