using System;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game afresh and plays it by the example's commands.</summary>
public static class Play {
	/// <summary>A fresh start: the engine reset, the store unpaid, English loaded; prefs set before booting.</summary>
	public static void Boot(Action prefs = null, bool keepPrefs = false) {
		Engine.Reset(keepPrefs);
		StoreEvents.Clear();
		SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
		if (prefs != null) prefs();
		Host.Boot();
	}

	/// <summary>Boots at the free car and plays it, which opens the map.</summary>
	public static void Map(Action prefs = null, bool keepPrefs = false) {
		Boot(() => { PlayerPrefs.SetInt("LastCar", 0); if (prefs != null) prefs(); }, keepPrefs);
		Run("click Menu/CarSelection/playButton");
	}

	/// <summary>Plays the free car in the first world level.</summary>
	public static void World(Action prefs = null) {
		Map(prefs);
		Run("click Menu/Location1", "wait 0.5");
	}

	public static void Run(params string[] commands) {
		foreach (string command in commands) Host.Run(command);
	}

	public static GameObject Find(string path) { return GameObject.Find(path); }
	public static string Text(string path) { return Find(path).GetComponent<Text>().text; }
	public static bool Shown(string path) { return Find(path).activeInHierarchy; }
	public static ZeroCarExtension Zero { get { return GameRoot.Game.ZeroCar; } }
}
