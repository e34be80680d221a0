/*
 * Shows a text message in the message panel, or a reward amount through the reward view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	public MenuPanel messagePanel;
	public Text messageLabel;
	public RewardUI rewardUI;

	public void ShowMessage(string message) {
		messageLabel.text = message;
		messagePanel.Show ();
	}

	public void ShowReward(int amount) {
		rewardUI.Show (amount);
	}
}
