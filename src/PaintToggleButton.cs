using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PaintToggleButton : MonoBehaviour {
	public GarageUI garageUIRef;
	public PlayerData.PaintType paintType;

	Toggle toggleRef;

	/// <summary>
	/// Cached lazily, since ActivateForPaint can run before OnEnable.
	/// </summary>
	Toggle toggle {
		get {
			if (toggleRef == null) {
				toggleRef = GetComponent<Toggle> ();
			}
			return toggleRef;
		}
	}
	void OnEnable() {
		// Only a selection counts. Switching off the previous toggle also fires, with false.
		toggle.onValueChanged.AddListener (selected => {
			if (selected) {
				garageUIRef.HandlePaintTypeChanged (paintType);
			}
		});
	}

	void OnDisable() {
		// The lambda can't be removed by reference, so all listeners are cleared.
		toggle.onValueChanged.RemoveAllListeners ();
	}

	public void ActivateForPaint (PlayerData.PaintType activePaintType) {
		toggle.isOn = activePaintType == paintType;
	}
}
