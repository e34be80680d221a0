/*
 * Switches the HUD panels in response to MissionManager events. It shows a start panel when a
 * mission can be played and swaps the free-roam HUD for the HUD of the mission's type when one
 * starts. A mission that does not start instantly first runs a countdown that then starts it. When
 * a mission ends, the free-roam view comes back. FormatTime is a shared helper that turns seconds
 * into text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour {
	#region Globals
	#endregion

	public Button startMissionButton; 

	public GameObject parkourMissionHud;
	public GameObject freeRoamHud;
	public GameObject timeTrialHud;
	public GameObject racingHud;

	public GameObject missionStartPanel;
	public Text missionName;
	public Text missionBest;

	public RacingCounterUI racingCounter;

	/// <summary>
	/// Set on start and cleared on end; StartDelayedMission reads it when the countdown callback
	/// fires.
	/// </summary>
	IngameMission activeMission = null;

	void OnEnable() {
		if (GameRoot.instance == null) { return; }
		MissionManager missions = GameRoot.Game.Missions;
		missions.onCanPlayMission += HandleonCanPlayMission;
		missions.onCantPlayMission += HandleonCantPlayMission;
		missions.onMissionEnded += HandleonMissionEnded;
		missions.onMissionStarted += HandleonMissionStarted;
		// Starts in free roam with the start panel hidden until the manager reports a playable
		// mission.
		freeRoamHud.gameObject.SetActive (true);
		missionStartPanel.gameObject.SetActive (false);
	}

	void OnDisable() {
		if (GameRoot.instance == null) { return; }
		MissionManager missions = GameRoot.Game.Missions;
		missions.onCanPlayMission -= HandleonCanPlayMission;
		missions.onCantPlayMission -= HandleonCantPlayMission;
		missions.onMissionEnded -= HandleonMissionEnded;
		missions.onMissionStarted -= HandleonMissionStarted;
	}

	private void HandleonMissionStarted (IngameMission mission) {
		activeMission = mission;
		freeRoamHud.SetActive (false);
		// Each type check turns on only the matching HUD; a mission of any other type leaves all
		// three off.
		timeTrialHud.SetActive (mission is TimeTrialMission);
		racingHud.SetActive (mission is RacingMission);
		parkourMissionHud.SetActive (mission is ParkourMission);

		if (!mission.instantStart) {
			racingCounter.gameObject.SetActive (true);
			// The counter calls StartDelayedMission when it finishes, and that call starts the
			// stored mission.
			racingCounter.StartCounting (StartDelayedMission);
		}
	}

	private void HandleonMissionEnded (IngameMission mission) {
		activeMission = null;
		racingCounter.gameObject.SetActive (false);
		freeRoamHud.SetActive (true);
		timeTrialHud.SetActive (false);
		racingHud.SetActive (false);
		parkourMissionHud.SetActive (false);
	}

	private void HandleonCantPlayMission (IngameMission mission) {
		missionStartPanel.gameObject.SetActive (false);
	}

	private void HandleonCanPlayMission (IngameMission mission) {
		missionStartPanel.gameObject.SetActive (true);
		missionName.text = mission.missionName;
		// A best time is shown only once the mission has been completed.
		missionBest.text = mission.data.complete ? FormatTime (mission.data.bestTime) : "-- : -- : --";
	}

	public void OnStartMission() {
		GameRoot.Game.Missions.StartActiveMission ();
	}

	void StartDelayedMission() {
		activeMission.DelayedStart ();
	}

	#region Utils
	/// <summary>
	/// Takes hours, minutes, whole seconds and hundredths off the time in turn. For example, 3725.5
	/// gives 1, 2, 5 and 50: parts 3 gives "02 : 05 : 50", dropping the hours; -2 gives "1 : 02 :
	/// 05"; any value not handled gives all four.
	/// </summary>
	public static string FormatTime(float time, int parts = 3) {
		int hours 		= Mathf.FloorToInt(time/3600);
		time -= hours * 3600;
		int minutes 	= Mathf.FloorToInt(time/60); 
		time -= minutes * 60;
		int seconds		= Mathf.FloorToInt(time); 
		time -= seconds;
		// Despite the name, this holds hundredths of a second, two digits wide.
		int millisecs	= Mathf.FloorToInt(time * 100); 
		
		if (parts == 3) {
			return minutes.ToString("D2")+" : "+seconds.ToString("D2")+" : "+millisecs.ToString("D2");
		} else if (parts == 2) {
			return seconds.ToString("D2")+" : "+millisecs.ToString("D2");
		} else if (parts == -1) {
			return minutes.ToString("D2")+" : "+seconds.ToString("D2");
		} else if (parts == -2) {
			return hours.ToString("D")+" : "+minutes.ToString("D2")+" : "+seconds.ToString("D2");
		} else {
			return hours.ToString("D")+" : "+minutes.ToString("D2")+" : "+seconds.ToString("D2")+" : "+millisecs.ToString("D2");
		}
	}
	#endregion
}
