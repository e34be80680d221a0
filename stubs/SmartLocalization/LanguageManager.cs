// Stands in for the SmartLocalization package: a working replacement that reads the game's plain
// key=value language files, Resources/Localization/Language.{code}.txt beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SmartLocalization {
	public class SmartCultureInfo {
		public string languageCode;
		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public class LanguageManager {
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		/// <summary>Loads the default language, "en", on first use.</summary>
		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new LanguageManager();
					instance.ChangeLanguage("en");
				}
				return instance;
			}
		}

		public string LoadedLanguage { get; private set; }

		/// <summary>The system's language when a file exists for it, else null.</summary>
		public SmartCultureInfo GetSupportedSystemLanguage() {
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return File.Exists(FilePath(code)) ? new SmartCultureInfo(code) : null;
		}

		/// <summary>An empty or unknown code keeps the language loaded.</summary>
		public void ChangeLanguage(string languageCode) {
			if (string.IsNullOrEmpty(languageCode) || !File.Exists(FilePath(languageCode))) return;
			texts = File.ReadAllLines(FilePath(languageCode)).Where(line => line.Contains('=')).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0].Trim(), pair => pair[1]);
			LoadedLanguage = languageCode;
		}

		public bool HasKey(string key) { return texts.ContainsKey(key); }
		public string GetTextValue(string key) { string text; return texts.TryGetValue(key, out text) ? text : null; }

		static string FilePath(string code) { return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language." + code + ".txt"); }
	}
}
