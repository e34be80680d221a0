/// <summary>
/// A race against opponents given by their finishing times, each paced evenly over the
/// checkpoints. Only finishing first completes it.
/// </summary>
public class RacingMission : IngameMission {
	public float[] opponentTimes = { 60f, 75f, 90f };

	/// <summary>
	/// 1 plus the opponents that have passed more checkpoints than the car by now.
	/// </summary>
	int place {
		get {
			int ahead = 1;
			foreach (float opponentTime in opponentTimes) {
				if (time / opponentTime * totalCheckpoints > currentCheckpoint) {
					ahead++;
				}
			}
			return ahead;
		}
	}

	public string GetProgressText() {
		return place + "/" + (opponentTimes.Length + 1);
	}

	protected override void Complete() {
		if (place == 1) {
			base.Complete ();
		} else {
			GameRoot.Game.Missions.EndMission (false);
		}
	}
}
