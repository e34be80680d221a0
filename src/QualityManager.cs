using System;
using UnityEngine;

/// <summary>
/// One preset of culling distances, fog and shadows per quality level. The saved level is applied
/// at start.
/// </summary>
public class QualityManager : MonoBehaviour {
	public delegate void QualityAdjustedDelegate(QualitySetting settings);
	public event QualityAdjustedDelegate onQualityAdjusted;

	public QualityLevel qualityLevel { get; private set; }
	public QualitySetting currentQualitySettings { get; private set; }

	// Indexed by QualityLevel.
	QualitySetting[] presets = {
		new QualitySetting { closeDistance = 50, middleDistance = 100, farDistance = 200, backgroundDistance = 400, showFog = true, showShadows = false },
		new QualitySetting { closeDistance = 80, middleDistance = 160, farDistance = 320, backgroundDistance = 700, showFog = true, showShadows = true },
		new QualitySetting { closeDistance = 120, middleDistance = 250, farDistance = 500, backgroundDistance = 1000, showFog = false, showShadows = true }
	};

	void Start() {
		SetQualityLevel ((QualityLevel)PlayerPrefsExt.GetInt (PlayerPrefsExt.PrefKeys.QualityLevel, (int)QualityLevel.Medium));
	}

	public void SetQualityLevel(QualityLevel level) {
		qualityLevel = level;
		currentQualitySettings = presets[(int)level];
		PlayerPrefsExt.SetInt (PlayerPrefsExt.PrefKeys.QualityLevel, (int)level);

		if (onQualityAdjusted != null)
			onQualityAdjusted (currentQualitySettings);
	}

	/// <summary>
	/// In the order of SettingsUI's quality toggles.
	/// </summary>
	public enum QualityLevel {
		Low,
		Medium,
		High
	}

	/// <summary>
	/// A struct, so an unset distance reads 0.
	/// </summary>
	[Serializable]
	public struct QualitySetting {
		public float closeDistance;
		public float middleDistance;
		public float farDistance;
		public float backgroundDistance;
		public bool showFog;
		public bool showShadows;
	}
}
