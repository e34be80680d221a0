/*
 * Responds to the game's pause event. Pausing shows the pause group and top panel and sets
 * timeScale to 0; resuming hides both and sets it back to 1. The exit-mission button appears only
 * while a mission exists and has started.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {
	public GameObject pauseGroup;
	public GameObject exitMissionButton;
	public MenuPanel topPanel;

	private void OnEnable () {
		if (GameRoot.instance == null) { return; }
		GameRoot.Game.onGamePauseChanged += HandleonGamePauseChanged;
	}

	private void OnDisable () {
		if (GameRoot.instance == null) { return; }
		GameRoot.Game.onGamePauseChanged -= HandleonGamePauseChanged;
	}

	void HandleonGamePauseChanged (bool paused) {
		if (paused) {
			pauseGroup.SetActive (true);
			IngameMission activeMission = GameRoot.Game.Missions.activeMission;
			exitMissionButton.SetActive (activeMission != null && activeMission.isStarted);
			topPanel.Show ();
			// A timeScale of 0 also halts WaitForSeconds coroutines, such as the HUD refresh
			// loops.
			Time.timeScale = 0;
		} else {
			pauseGroup.SetActive (false);
			topPanel.Hide ();
			Time.timeScale = 1;
		}
	}
}
