using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one of its toggles on: whenever one turns on, the others turn off.
/// </summary>
public class ToggleGroupExt : MonoBehaviour {
	public delegate void ToggleCheckedDelegate(Toggle toggle, int index);
	public event ToggleCheckedDelegate onToggleChecked;

	public Toggle[] toggles;

	void Awake() {
		for (int i = 0; i < toggles.Length; i++) {
			int index = i;
			toggles[i].onValueChanged.AddListener (isOn => {
				if (isOn) {
					HandleToggleChecked (index);
				}
			});
		}
	}

	/// <summary>
	/// -1 turns every toggle off.
	/// </summary>
	public void CheckToggle(int index) {
		for (int i = 0; i < toggles.Length; i++) {
			toggles[i].isOn = i == index;
		}
	}

	void HandleToggleChecked(int index) {
		for (int i = 0; i < toggles.Length; i++) {
			if (i != index) {
				toggles[i].isOn = false;
			}
		}

		if (onToggleChecked != null)
			onToggleChecked (toggles[index], index);
	}
}
