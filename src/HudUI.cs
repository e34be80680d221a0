/*
 * Refreshes the gameplay HUD on a timed coroutine rather than every frame, showing speed,
 * distance, nitro and an ad countdown. Enabling clears the labels, caches the managers and the
 * localized ad prefix, and keeps that prefix current through the language-change event. Disabling
 * unhooks the event and stops the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HudUI : MonoBehaviour {
	#region Globals
	ZeroCarExtension zeroCar;
	StuntDetect stunter;
	#endregion

	public Text speedLabel;
	public Text distanceLabel;
	public Slider nitroSlider;
	public Text adTimerLabel;

	private AdsManager ads;

	private string adsText;

	public float updateFrequency = 0.5f;

	void OnEnable() {
		// Setup is skipped when no GameRoot exists; OnDisable makes the same check, so subscribing
		// and unsubscribing stay paired.
		if (GameRoot.instance == null) { return; }

		zeroCar = GameRoot.Game.GetExtension<ZeroCarExtension> ();

		speedLabel.text = "";
		distanceLabel.text = "";
		nitroSlider.value = 1f;
		adTimerLabel.text = "";

		ads = GameRoot.Ads;
		adsText = GameRoot.Local.GetText ("Menu.AdIn");
		GameRoot.Local.onLanguageChanged += HandleLanguageChangeDelegate;

		if (ads.disableAds) {
			adTimerLabel.text = "";
		}

		StartCoroutine (UpdateHud ());
	}

	private void HandleLanguageChangeDelegate (string languageCode) {
		adsText = GameRoot.Local.GetText ("Menu.AdIn");
	}

	void OnDisable() {
		if (GameRoot.instance == null) { return; }
		GameRoot.Local.onLanguageChanged -= HandleLanguageChangeDelegate;
		StopAllCoroutines ();
	}

	private IEnumerator UpdateHud () {
		while(true) {
			yield return new WaitForSeconds(updateFrequency);
			// The loop ends for good once there is no player, and it starts again only when the
			// HUD is re-enabled.
			if (GameRoot.Player == null) { break; }

			speedLabel.text = zeroCar.speedFormatted;
			distanceLabel.text = zeroCar.distanceFormatted;
			nitroSlider.value = GameRoot.Player.nitroValue;

			if (!ads.disableAds) {
				// The countdown appears only in the last 5 seconds and is rounded up, so a timer
				// of 3.2 shows 4.
				if (ads.gameplayAdsTimer <= 5f) {
					adTimerLabel.text = adsText+" "+Mathf.CeilToInt (ads.gameplayAdsTimer).ToString ("N0");
				} else {
					adTimerLabel.text = string.Empty;
				}
			} else {
				adTimerLabel.text = string.Empty;
			}
		}
	}
}
