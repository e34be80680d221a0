/*
 * Shows or hides a panel by switching its own object's active state.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour {
	public void Show() {
		gameObject.SetActive (true);
	}

	public void Hide() {
		gameObject.SetActive (false);
	}
}
