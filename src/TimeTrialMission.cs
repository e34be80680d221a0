/*
 * Adds a per-checkpoint countdown to the base mission: DelayedStart and every CheckpointReached
 * refill it to checkpointTime, Update drains it by frame time once the mission has started, and at
 * zero or below the mission ends as failed.
 */
using UnityEngine;

/// <summary>
/// Each checkpoint must be reached within checkpointTime; running out fails the mission.
/// </summary>
public class TimeTrialMission : IngameMission {
	public float checkpointTime = 30f;

	float checkpointTimeLeft;

	public override void DelayedStart() {
		base.DelayedStart ();
		checkpointTimeLeft = checkpointTime;
	}

	public override void CheckpointReached() {
		checkpointTimeLeft = checkpointTime;
		base.CheckpointReached ();
	}

	protected override void Update() {
		base.Update ();
		if (!isStarted) { return; }

		checkpointTimeLeft -= Time.deltaTime;
		if (checkpointTimeLeft <= 0) {
			GameRoot.Game.Missions.EndMission (false);
		}
	}

	public string GetCheckpointTimeText() {
		return MissionUI.FormatTime (Mathf.Max (0, checkpointTimeLeft), 2);
	}
}
