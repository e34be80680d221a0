/*
 * Links a UI toggle to one paint type. Switching the toggle on reports that type to GarageUI, and
 * ActivateForPaint turns it on only when the given type matches its own. The Toggle component is
 * fetched on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PaintToggleButton : MonoBehaviour {
	public GarageUI garageUIRef;
	public PlayerData.PaintType paintType;

	Toggle toggleRef;

	Toggle toggle {
		get {
			if (toggleRef == null) {
				toggleRef = GetComponent<Toggle> ();
			}
			return toggleRef;
		}
	}
	void OnEnable() {
		toggle.onValueChanged.AddListener (OnToggleChanged);
	}

	void OnDisable() {
		// Only this listener goes, so a toggle group's stays.
		toggle.onValueChanged.RemoveListener (OnToggleChanged);
	}

	void OnToggleChanged(bool selected) {
		// Only selection is forwarded; a toggle switching off is ignored.
		if (selected) {
			garageUIRef.HandlePaintTypeChanged (paintType);
		}
	}

	public void ActivateForPaint (PlayerData.PaintType activePaintType) {
		toggle.isOn = activePaintType == paintType;
	}
}
