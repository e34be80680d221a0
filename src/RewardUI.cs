/*
 * Shows a reward popup with a message, falling back to the localized award text, and a formatted
 * amount. With autoClose set, it hides itself 3 seconds after the latest Show.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RewardUI : MenuPanel {
	public Text messageLabel;
	public Text amountLabel;
	public bool autoClose = true;

	public void Show(int amount, string message = "") {
		Show ();
		if (message == string.Empty) {
			message = GameRoot.Local.GetText ("Menu.Award");
		}
		messageLabel.text = message;
		amountLabel.text = amount.ToString("N0");

		if (autoClose) {
			// Stopping the earlier timer first means a second reward gets its full 3 seconds.
			StopAllCoroutines ();
			StartCoroutine (CloseAfterTimeout());
		}
	}
	
	IEnumerator CloseAfterTimeout () {
		yield return new WaitForSeconds (3);
		Hide ();
	}
}
