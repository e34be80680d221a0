using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Music and effects volumes, 0..1, saved and applied to the mixer in decibels. The saved volumes
/// are applied at start.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioMixer sfxMixer;

	public float musicVolume { get; private set; }
	public float sfxVolume { get; private set; }

	void Start() {
		AdjustMusicVolume (PlayerPrefsExt.Get<float> (PlayerPrefsExt.PrefKeys.MusicVolume, 1f));
		AdjustSfxVolume (PlayerPrefsExt.Get<float> (PlayerPrefsExt.PrefKeys.SfxVolume, 1f));
	}

	public void AdjustMusicVolume(float volume) {
		musicVolume = volume;
		PlayerPrefsExt.Set (PlayerPrefsExt.PrefKeys.MusicVolume, volume);
		sfxMixer.SetFloat ("MusicVolume", ToDecibels (volume));
	}

	public void AdjustSfxVolume(float volume) {
		sfxVolume = volume;
		PlayerPrefsExt.Set (PlayerPrefsExt.PrefKeys.SfxVolume, volume);
		sfxMixer.SetFloat ("SfxVolume", ToDecibels (volume));
	}

	/// <summary>
	/// -80 dB, the mixer's floor, at 0; 0 dB at 1.
	/// </summary>
	static float ToDecibels(float volume) {
		return volume > 0 ? Mathf.Max (-80f, 20f * Mathf.Log10 (volume)) : -80f;
	}
}
