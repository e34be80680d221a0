/*
 * Binds the settings panel to the sound, quality and language managers. Enabling first loads the
 * current values into the controls and then subscribes to their changes; disabling removes every
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour {
	#region Globals
	#endregion

	public Slider musicVol;
	public Slider sfxVol;
	public ToggleGroupExt qualityToggles;

	public string[] languageCodes;
	public ToggleGroupExt languageToggles;

	void OnEnable() {
		musicVol.value = GameRoot.Sound.musicVolume;
		sfxVol.value = GameRoot.Sound.sfxVolume;
		// Listeners are attached after the values are set, so loading the current volume does not
		// call back into the sound manager.
		musicVol.onValueChanged.AddListener (OnMusicVolChanged);
		sfxVol.onValueChanged.AddListener (OnSFXVolChanged);

		int qualityLevel = (int)GameRoot.Quality.qualityLevel;
		// The quality toggles are checked before the handler is attached, for the same reason.
		qualityToggles.CheckToggle (qualityLevel);
		qualityToggles.onToggleChecked += HandleQualityLevelChanged;

		string currentLanguage = GameRoot.Local.currentLanguage;
		// IndexOf returns -1 when the current language is not in languageCodes, and that value is
		// passed on unchanged. Toggle order must match languageCodes.
		int languageIndex = System.Array.IndexOf (languageCodes, currentLanguage);
		languageToggles.CheckToggle (languageIndex);
		languageToggles.onToggleChecked += HandleLanguageChanged;
	}

    private void HandleLanguageChanged(Toggle toggle, int toggleIdx) {
		GameRoot.Local.SetLanguage (languageCodes[toggleIdx]);
    }

    private void HandleQualityLevelChanged(Toggle toggle, int toggleIdx) {
		// The toggle index is cast straight to the enum, so the quality toggles must follow
		// QualityLevel's order.
		GameRoot.Quality.SetQualityLevel((QualityManager.QualityLevel)toggleIdx);
    }

    private void OnDisable() {
		musicVol.onValueChanged.RemoveListener (OnMusicVolChanged);
		sfxVol.onValueChanged.RemoveListener (OnSFXVolChanged);
		qualityToggles.onToggleChecked -= HandleQualityLevelChanged;
		languageToggles.onToggleChecked -= HandleLanguageChanged;
	}

	private void OnMusicVolChanged(float value) {
		GameRoot.Sound.AdjustMusicVolume (value);
	}

	private void OnSFXVolChanged(float value) {
		GameRoot.Sound.AdjustSfxVolume (value);
	}
	
}
