/*
 * Shows the racing mission HUD. Init casts the active mission to a racing mission and switches the
 * HUD off if it is another type. Each update writes the checkpoint progress, the timer and the
 * race position text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RacingMissionHud : MissionHudBase {
	public Text checkpointIndex;
	public Text checkpointTotal;
	public Text missionTimer;
	public Text positionText;

	RacingMission mission;
	
	protected override void Init (IngameMission mission)	{
		base.Init (mission);
		this.mission = mission as RacingMission;
		if (this.mission == null) {
			Debug.LogWarning ("RacingMissionHud > invalid active mission type: " + mission.GetType());
			// Deactivates the HUD instead of reading fields of a missing mission on later updates.
			gameObject.SetActive (false);
		}
	}
	
	protected override void UpdateHud () {
		base.UpdateHud ();
		
		checkpointIndex.text = mission.currentCheckpoint.ToString("N0");
		checkpointTotal.text = "/" + mission.totalCheckpoints.ToString ("N0");
		missionTimer.text = mission.GetTimerText ();
		positionText.text = mission.GetProgressText ();
	}
}
