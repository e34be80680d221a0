/*
 * Runs a countdown overlay through an Animator. StartCounting stores a callback and plays the
 * "Counter" state. OnCountingComplete runs that callback, and OnCounterComplete deactivates the
 * object as a separate step. PlayClip plays one of the configured clips by index.
 */
using System;
using UnityEngine;

public class RacingCounterUI : MonoBehaviour {
	public AudioClip[] audioClips;

	AudioSource audioSource;
	Action completeCallback;

	void OnEnable() {
		if (audioSource == null) {
			// The AudioSource is added only once and reused on later enables.
			audioSource = gameObject.AddComponent<AudioSource> ();
		}
	}

	public void StartCounting (Action callback) {
		completeCallback = callback;
		GetComponent<Animator> ().Play ("Counter");
	}

	void PlayClip (int index) {
		audioSource.PlayOneShot (audioClips [index]);
	}

	void OnCountingComplete () {
		if (completeCallback != null) {
			completeCallback ();
		}
	}

	void OnCounterComplete () {
		gameObject.SetActive (false);
	}
}
