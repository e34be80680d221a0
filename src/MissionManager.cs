/// <summary>
/// Offers the mission whose area the car is in, starts it, and pays its reward when it ends well.
/// </summary>
public class MissionManager : GameplayExtension {
	public delegate void MissionDelegate(IngameMission mission);
	public event MissionDelegate onCanPlayMission;
	public event MissionDelegate onCantPlayMission;
	public event MissionDelegate onMissionStarted;
	public event MissionDelegate onMissionEnded;

	public IngameMission activeMission { get; private set; }
	/// <summary>
	/// Missions completed at least once.
	/// </summary>
	public int totalMissionsComplete { get; private set; }

	bool missionRunning;
	bool completedBefore;

	public override void Initialize() {
		totalMissionsComplete = PlayerPrefsExt.GetInt (PlayerPrefsExt.PrefKeys.MissionsComplete, 0);
	}

	/// <summary>
	/// What a mission's start trigger calls as the car drives in. Ignored while a mission runs.
	/// </summary>
	public void EnterMissionArea(IngameMission mission) {
		if (missionRunning) { return; }

		activeMission = mission;
		if (onCanPlayMission != null)
			onCanPlayMission (mission);
	}

	public void ExitMissionArea(IngameMission mission) {
		if (missionRunning || activeMission != mission) { return; }

		activeMission = null;
		if (onCantPlayMission != null)
			onCantPlayMission (mission);
	}

	public void StartActiveMission() {
		missionRunning = true;
		completedBefore = activeMission.data.complete;
		activeMission.StartMission ();

		// Hides the start panel while the mission runs.
		if (onCantPlayMission != null)
			onCantPlayMission (activeMission);
		if (onMissionStarted != null)
			onMissionStarted (activeMission);
	}

	/// <summary>
	/// A success pays the reward in money and XP, and counts a first completion.
	/// </summary>
	public void EndMission(bool success) {
		IngameMission mission = activeMission;
		mission.StopMission ();

		if (success) {
			GameRoot.Game.ZeroCar.AddMoney (mission.reward);
			GameRoot.Players.IncreaseXP (mission.reward);
			GameRoot.UI.ShowReward (mission.reward);
			if (!completedBefore) {
				totalMissionsComplete++;
				PlayerPrefsExt.SetInt (PlayerPrefsExt.PrefKeys.MissionsComplete, totalMissionsComplete);
			}
		}

		missionRunning = false;
		if (onMissionEnded != null)
			onMissionEnded (mission);
		activeMission = null;
	}

	public override void EndGame(GameManager.EndGameType endGameType) {
		if (missionRunning) {
			EndMission (false);
		}
	}
}
