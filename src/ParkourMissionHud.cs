/*
 * Shows the parkour mission HUD. Init casts the active mission to a parkour mission and switches
 * the HUD off if it is another type. Each update writes the checkpoint progress and the timer, and
 * shows the end timer only when it has text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkourMissionHud : MissionHudBase {
	public Text checkpointIndex;
	public Text checkpointTotal;
	public Text missionTimer;
	public Text endTimer;

	ParkourMission mission;

	protected override void Init (IngameMission mission)	{
		base.Init (mission);
		this.mission = mission as ParkourMission;
		if (this.mission == null) {
			Debug.LogWarning ("ParkourMissionHud > invalid active mission type: " + mission.GetType());
			// The HUD turns itself off rather than reading fields of a missing mission in
			// UpdateHud.
			gameObject.SetActive (false);
		}
	}

	protected override void UpdateHud () {
		base.UpdateHud ();

		checkpointIndex.text = mission.currentCheckpoint.ToString("N0");
		checkpointTotal.text = "/" + mission.totalCheckpoints.ToString ("N0");
		missionTimer.text = mission.GetTimerText ();
		endTimer.text = mission.GetEndTimerText ();
		// An empty end-timer text hides its object altogether.
		endTimer.gameObject.SetActive (endTimer.text != string.Empty);
	}
}
