using System;
using UnityEngine;

/// <summary>
/// A mission in the world: its checkpoints are reached in turn and the last one completes it.
/// </summary>
public class IngameMission : MonoBehaviour {
	public string missionName;
	public bool instantStart = true;
	public int reward;
	public GameObject[] checkpoints;

	public MissionData data { get; private set; }
	public bool isStarted { get; private set; }
	public int currentCheckpoint { get; private set; }
	public int totalCheckpoints { get { return checkpoints.Length; } }

	protected float time;

	string savePrefix { get { return "Mission_" + missionName; } }

	void Awake() {
		data = new MissionData {
			complete = PlayerPrefsExt.Get<bool> (savePrefix + "_complete", false),
			bestTime = PlayerPrefsExt.Get<float> (savePrefix + "_bestTime", 0)
		};
	}

	/// <summary>
	/// Resets the mission. Without instantStart it waits for the counter to call DelayedStart.
	/// </summary>
	public void StartMission() {
		currentCheckpoint = 0;
		time = 0;
		isStarted = false;

		if (instantStart) {
			DelayedStart ();
		}
	}

	public virtual void DelayedStart() {
		isStarted = true;
	}

	public void StopMission() {
		isStarted = false;
	}

	protected virtual void Update() {
		if (isStarted) {
			time += Time.deltaTime;
		}
	}

	/// <summary>
	/// What a checkpoint's trigger calls.
	/// </summary>
	public virtual void CheckpointReached() {
		if (!isStarted) { return; }

		currentCheckpoint++;
		if (currentCheckpoint >= totalCheckpoints) {
			Complete ();
		}
	}

	protected virtual void Complete() {
		data.bestTime = data.complete ? Mathf.Min (data.bestTime, time) : time;
		data.complete = true;

		PlayerPrefsExt.StartBatchEditing ();
		PlayerPrefsExt.Set (savePrefix + "_complete", true);
		PlayerPrefsExt.Set (savePrefix + "_bestTime", data.bestTime);
		PlayerPrefsExt.EndBatchEditing ();

		GameRoot.Game.Missions.EndMission (true);
	}

	public string GetTimerText() {
		return MissionUI.FormatTime (time);
	}

	[Serializable]
	public class MissionData {
		public bool complete;
		public float bestTime;
	}
}
