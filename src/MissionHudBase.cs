/*
 * Serves as the base for mission HUDs. Enabling fetches the mission manager and passes the active
 * mission to Init, then calls UpdateHud every updateFrequency seconds until the HUD is disabled.
 * Subclasses override both hooks.
 */
using System.Collections;
using UnityEngine;

public class MissionHudBase : MonoBehaviour {
	protected MissionManager missionManager;
	public float updateFrequency = 0.1f;

	void OnEnable() {
		missionManager = GameRoot.Game.Missions;
		Init(missionManager.activeMission);
		StartCoroutine (UpdateRoutine());
	}

	IEnumerator UpdateRoutine() {
		while(true) {
			// WaitForSeconds runs on scaled time, so refreshes stop while the game is paused with
			// timeScale 0.
			yield return new WaitForSeconds(updateFrequency);
			UpdateHud ();
		}
	}

	protected virtual void Init(IngameMission mission) {}

	protected virtual void UpdateHud() {}

	void OnDisable() {
		StopAllCoroutines ();
	}
}
