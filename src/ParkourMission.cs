using UnityEngine;

/// <summary>
/// Must be finished within timeLimit; the time left shows during the last endTimerDuration seconds.
/// </summary>
public class ParkourMission : IngameMission {
	public float timeLimit = 120f;
	public float endTimerDuration = 10f;

	protected override void Update() {
		base.Update ();
		if (isStarted && time >= timeLimit) {
			GameRoot.Game.Missions.EndMission (false);
		}
	}

	public string GetEndTimerText() {
		float timeLeft = timeLimit - time;
		return timeLeft <= endTimerDuration ? MissionUI.FormatTime (Mathf.Max (0, timeLeft), 2) : string.Empty;
	}
}
