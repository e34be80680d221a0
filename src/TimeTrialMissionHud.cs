/*
 * Shows time trial progress (current checkpoint, checkpoint total, mission timer and checkpoint
 * timer), which UpdateHud reads from the mission that Init binds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTrialMissionHud : MissionHudBase {
	public Text checkpointIndex;
	public Text checkpointTotal;
	public Text missionTimer;
	public Text checkpointTimer;

	private TimeTrialMission mission;

	protected override void Init(IngameMission mission) {
		base.Init(mission);

		this.mission = mission as TimeTrialMission;
		// Any other mission type hides this HUD, because UpdateHud reads the mission without a
		// null check.
		if (this.mission == null) {
			Debug.LogWarning("TimeTrialMissionHud > invalid active mission type: " + mission.GetType());
			gameObject.SetActive(false);
		}
	}

	protected override void UpdateHud() {
		base.UpdateHud();

		checkpointIndex.text = mission.currentCheckpoint.ToString("N0");
		checkpointTotal.text = "/" + mission.totalCheckpoints.ToString("N0");
		missionTimer.text = mission.GetTimerText();
		checkpointTimer.text = mission.GetCheckpointTimeText();
	}
}
