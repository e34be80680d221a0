/*
 * Handles a location entry that opens either after enough completed missions or after a purchase.
 * While locked, it shows the overlay, unlock button, cost and mission counter, and disables its
 * own Button. A successful purchase saves a flag and runs the check again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationButton : MonoBehaviour {
	public int totalMissionsNeeded;
	public int unlockCost;
	public PlayerPrefsExt.PrefKeys unlockItem;
	public GameObject lockedOverlay;

	public Text costLabel;
	public Text counterLabel;
	public Button unlockButton;

	void OnEnable() {
		UpdateState ();
		costLabel.text = unlockCost.ToString ("N0");
		// The localized format receives the completed count first and the required count second.
		counterLabel.text = string.Format (GameRoot.Local.GetText("Menu.CompleteXMissions"), GameRoot.Game.Missions.totalMissionsComplete, totalMissionsNeeded);
		unlockButton.onClick.AddListener (OnUnlock);
	}

	void UpdateState() {
		// Either condition unlocks: with 3 of 5 missions done but the flag saved, the location is
		// open.
		bool locked = GameRoot.Game.Missions.totalMissionsComplete < totalMissionsNeeded && !PlayerPrefsExt.Get<bool> (unlockItem, false);
		if (lockedOverlay != null) {
			lockedOverlay.SetActive (locked);
		}

		// The Button on this object is optional, so this step is skipped when there is none.
		Button button = GetComponent<Button> ();
		if (button != null) {
			button.interactable = !locked;
		}

		unlockButton.gameObject.SetActive (locked);
		costLabel.gameObject.SetActive (locked);
		counterLabel.gameObject.SetActive (locked);
	}

	void OnUnlock() {
		if (GameRoot.Game.ZeroCar.TryToBuy (unlockCost, true)) {
			PlayerPrefsExt.Set<bool> (unlockItem, true);
			UpdateState();
		} else {
			GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.NoMoney"));
		}
	}
}
