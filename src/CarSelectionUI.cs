/*
 * Runs a car picker over the shared player list. An index moves forward or back with wraparound.
 * Each move destroys the old preview, selects the car at that index, refreshes the labels and
 * buttons, and then spawns a frozen preview model or, for a locked special car, shows a "?"
 * placeholder. UpdateUI checks each locked car's unlock goal against global stats and pickup
 * progress, and unlocks any car whose goal is already met. Buying a car, or the debug action,
 * unlocks the selected car and redraws. Start loads the saved index before any navigation takes
 * place.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSelectionUI : MonoBehaviour {
	/// <summary>
	/// Read live from GameRoot.Players on every access, so the wraparound bounds follow the list's
	/// current length.
	/// </summary>
	PlayerData[] cars { get { return GameRoot.Players.players; } }
	public Transform spawn;
	public Transform cameraRef;

	public Text carNameLabel;
	public Text unlockLabel;
	public Text priceLabel;

	public Button playButton;
	public Button unlockButton;

	public GameObject specialCarMock;
	public GameObject[] carClassLabels;
	
	int currentCarIdx;
	GameObject previewCar;
	PlayerData selectedCar;

	void Start() {
		// Restores the index that OnStartGame last saved, or 5 when nothing is saved yet.
		currentCarIdx = PlayerPrefsExt.GetInt (PlayerPrefsExt.PrefKeys.LastCar, 5);
		// -80 dB is the lowest level an audio mixer takes, so engine sound is muted while the
		// picker is open.
		GameRoot.Sound.sfxMixer.SetFloat ("EngineVolume", -80f);
		UpdateCarPreview ();
	}

	public void OnNextCar() {
		currentCarIdx ++;
		// Wraps past the end: with 8 cars, stepping on from index 7 returns to 0.
		currentCarIdx = currentCarIdx >= cars.Length ? 0 : currentCarIdx;
		UpdateCarPreview ();
	}

	public void OnPrevCar() {
		currentCarIdx --;
		// Wraps below zero to the last index, the mirror of OnNextCar.
		currentCarIdx = currentCarIdx < 0 ? cars.Length -1 : currentCarIdx;
		UpdateCarPreview ();
	}

	void UpdateCarPreview() {
		if (previewCar != null) {
			Destroy (previewCar);
		}

		// UpdateUI reads the car's name, class and unlock type from _carSetup, but its unlock
		// amount, DoUnlock and pickup group from selectedCar, the object SelectPlayer returns for
		// this car's type.
		PlayerData _carSetup = cars[currentCarIdx];
		selectedCar = GameRoot.Players.SelectPlayer (cars[currentCarIdx].playerType);
		UpdateUI (_carSetup);
		
		// UpdateUI has just hidden the mock, so every other case falls through to a real model.
		if (!_carSetup.unlocked && _carSetup.carClass == PlayerData.CarClass.Special) { // Display "?"
			specialCarMock.SetActive (true);
		} else { // Display Car preview
			SpawnCar(_carSetup);
		}
	}

	void SpawnCar(PlayerData setup) {
		// Repeated here because OnBuyCar and OnDebugUnlock call SpawnCar directly, without going
		// through UpdateCarPreview.
		if (previewCar != null) {
			Destroy (previewCar);
		}

		previewCar = (GameObject)Instantiate (setup.playerPrefab.gameObject);
		// Each prefab carries its own offset from the shared spawn point.
		previewCar.transform.position = spawn.position + setup.playerPrefab.spawnOffset;
		previewCar.transform.rotation = spawn.rotation;
		Player player = previewCar.GetComponent<Player> ();
		// The preview is a full player prefab, so it is locked through Player.Lock and its
		// StuntDetect is turned off, which leaves it as a display copy only.
		player.Lock (true, true);
		previewCar.GetComponent<StuntDetect> ().enabled = false;
	}

	void UpdateUI(PlayerData setup) {
		// Everything is reset to the locked state first; only a met condition below makes Play
		// interactable again.
		playButton.interactable = setup.unlocked;
		unlockButton.gameObject.SetActive (false);
		unlockLabel.text = string.Empty;
		specialCarMock.SetActive (false);
		carNameLabel.text = GameRoot.Local.GetText (setup.labelLong);

		// Hide Carclasses and display the one from the current car
		System.Array.ForEach(carClassLabels, match => match.SetActive (false));
		// The carClass enum value is used as an array index, so carClassLabels must follow the
		// enum's order.
		carClassLabels[(int)cars[currentCarIdx].carClass].SetActive (true);

		if (!setup.unlocked) {
			// These stats are global, not per car, so progress is shared across every locked car.
			PlayerData.Stats stats = GameRoot.Game.ZeroCar.globalStats;
			LanguageManager lm = GameRoot.Local;
			switch (setup.unlockType) {
				case PlayerData.UnlockType.Cash:
					unlockLabel.text = string.Empty;
					// An unlockValue of 0 means the car is free: it is unlocked on first view and
					// no price is shown.
					if (selectedCar.unlockValue == 0) {
						selectedCar.DoUnlock ();
						playButton.interactable = true;
					} else {
						priceLabel.text = selectedCar.unlockValue.ToString("N0");
						unlockButton.gameObject.SetActive (true);
					}
					break;
				case PlayerData.UnlockType.Distance:
					// The check uses raw distance, but the label divides both sides by 1000. For
					// example, distanceTravelled 2500 against unlockValue 10000 shows "2/10"
					// followed by the km text.
					if (Mathf.FloorToInt (stats.distanceTravelled) >= selectedCar.unlockValue) {
						selectedCar.DoUnlock();
						playButton.interactable = true;
					} else {
						unlockLabel.text = 
							lm.GetText ("Stats.TravelDst") + ": " +
								Mathf.FloorToInt(stats.distanceTravelled / 1000).ToString("N0") + "/" +
								Mathf.FloorToInt(selectedCar.unlockValue/1000).ToString("N0")
								+ lm.GetText("Menu.Km");
					}
					break;
				case PlayerData.UnlockType.Drift:
					if (Mathf.FloorToInt (stats.driftDistance) >= selectedCar.unlockValue) {
						selectedCar.DoUnlock();
						playButton.interactable = true;
					} else {
						// Drift and the jump cases below show raw values with the metre suffix,
						// with no unit conversion.
						unlockLabel.text = 
							lm.GetText ("Stats.TotalDrift") + ": " +
							Mathf.FloorToInt(stats.driftDistance).ToString("N0") + "/" + selectedCar.unlockValue.ToString("N0")
							+ lm.GetText("Menu.M");
					}
					break;
				case PlayerData.UnlockType.Jump:
					if (Mathf.FloorToInt (stats.jumpDistance) >= selectedCar.unlockValue) {
						selectedCar.DoUnlock();
						playButton.interactable = true;
					} else {
						unlockLabel.text = 
							lm.GetText ("Stats.TotalJump") + ": " +
							Mathf.FloorToInt(stats.jumpDistance).ToString("N0") + "/" + selectedCar.unlockValue.ToString("N0")
							+ lm.GetText("Menu.M");
					}
					break;
				case PlayerData.UnlockType.BestJump:
					if (Mathf.FloorToInt (stats.bestJump) >= selectedCar.unlockValue) {
						selectedCar.DoUnlock();
						playButton.interactable = true;
					} else {
						unlockLabel.text = 
							lm.GetText ("Stats.BestJump") + ": " +
							Mathf.FloorToInt(stats.bestJump).ToString("N0") + "/" + selectedCar.unlockValue.ToString("N0")
							+ lm.GetText("Menu.M");
					}
					break;
				case PlayerData.UnlockType.BestDrift:
					if (Mathf.FloorToInt (stats.bestDrift) >= selectedCar.unlockValue) {
						selectedCar.DoUnlock();
						playButton.interactable = true;
					} else {
						unlockLabel.text = 
							lm.GetText ("Stats.BestDrift") + ": " +
							Mathf.FloorToInt(stats.bestDrift).ToString("N0") + "/" + selectedCar.unlockValue.ToString("N0")
							+ lm.GetText("Menu.M");
					}
					break;
			}

			// This runs after the switch, whatever the unlock type. A finished pickup group
			// unlocks the car, and an unfinished one replaces any label the switch set with its
			// packet count, e.g. "3/10".
			if (selectedCar.unlockingPickup != ZeroCarExtension.PickupGroupType.NULL) {
				ZeroCarExtension.PickupGroup p = GameRoot.Game.ZeroCar.GetPickupByType(selectedCar.unlockingPickup);
				if (p != null && p.progress >= p.total) {
					setup.DoUnlock();
					playButton.interactable = true;
				} else if (p != null) {
					unlockLabel.text = lm.GetText("Stats.PacketsFound") + ": " + p.progress + "/" + p.total;
				}
			}
		}
	}

	public void OnStartGame() {
		// Saving the index here makes the next Start open on the car that was last played.
		PlayerPrefsExt.SetInt (PlayerPrefsExt.PrefKeys.LastCar, currentCarIdx);
		GameRoot.Players.SelectPlayer (cars [currentCarIdx].playerType);
	}

	public void OnBuyCar() {
		// TryToBuy is given the car's unlockValue as the price. Only on success is the car
		// unlocked, its UI redrawn and its preview respawned, which replaces the placeholder if
		// one was showing.
		if (GameRoot.Game.ZeroCar.TryToBuy (selectedCar.unlockValue, true)) {
			GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.CarBought"));
			GameRoot.Game.GetExtension<FlurryExtension>().OnBoughtCar(selectedCar.playerType.ToString());
			selectedCar.DoUnlock ();
			UpdateUI (selectedCar);
			SpawnCar (selectedCar);
		} else {
			GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.NoMoney"));
		}
	}

	/// <summary>
	/// Takes the same unlock-and-redraw path as a purchase, without charging money.
	/// </summary>
	public void OnDebugUnlock() {
		GameRoot.UI.ShowMessage(GameRoot.Local.GetText("DEBUG UNLOCK!!!!"));
		selectedCar.DoUnlock ();
		UpdateUI (selectedCar);
		SpawnCar (selectedCar);
	}
}
