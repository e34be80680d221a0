using UnityEngine;

/// <summary>
/// Shows an interstitial every gameplayAdsInterval seconds of started game, in scaled time, so
/// not while paused.
/// </summary>
public class AdsManager : MonoBehaviour {
	public bool disableAds;
	public float gameplayAdsInterval = 180f;

	public float gameplayAdsTimer { get; private set; }

	void Start() {
		gameplayAdsTimer = gameplayAdsInterval;
	}

	void Update() {
		if (disableAds || GameRoot.Game.gameState != GameManager.GameplayStates.Started) { return; }

		gameplayAdsTimer -= Time.deltaTime;
		if (gameplayAdsTimer <= 0) {
			AdNetwork.Interstitial.Show ();
			gameplayAdsTimer = gameplayAdsInterval;
		}
	}
}
