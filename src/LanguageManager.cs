/*
 * Chooses the startup language and serves localized text through SmartLocalization. At Start the
 * detected system language is replaced by a saved preference, and that in turn by a non-empty
 * overrideLanguage.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageManager : MonoBehaviour
{
	public delegate void LanguageChangeDelegate(string languageCode);
	public LanguageChangeDelegate onLanguageChanged;

	SmartLocalization.LanguageManager engine;

	public bool autoDetectLanguage	= true;
	public string overrideLanguage	= string.Empty;

	void Start()
	{
		engine = SmartLocalization.LanguageManager.Instance;

		string defaultCode = string.Empty;

		if (autoDetectLanguage)
		{
			SmartCultureInfo info = engine.GetSupportedSystemLanguage();
			if (info != null)
				defaultCode = info.languageCode;
		}

		defaultCode = PlayerPrefsExt.Get<string>(PlayerPrefsExt.PrefKeys.Language, defaultCode);

		if (!string.IsNullOrEmpty(overrideLanguage))
		{
			defaultCode = overrideLanguage;
		}

		engine.ChangeLanguage(defaultCode);
	}

	public string currentLanguage
	{
		get{return engine.LoadedLanguage;}
	}

	/// <summary>
	/// The chosen code is saved, so it wins over detection on the next start.
	/// </summary>
	public void SetLanguage(string code)
	{
		engine.ChangeLanguage(code);
		PlayerPrefsExt.Set(PlayerPrefsExt.PrefKeys.Language, code);

		if (onLanguageChanged != null)
			onLanguageChanged(code);
	}

	/// <summary>
	/// An unknown key returns the key itself rather than null.
	/// </summary>
	public string GetText(string key)
	{
		if(engine.HasKey(key))
			return engine.GetTextValue(key);

		return key;
	}
}
