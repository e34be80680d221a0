using UnityEngine;

/// <summary>
/// The start: lives on the boot scene's root object beside the managers, adds the gameplay
/// extensions to GameManager and starts the game once a world level has loaded.
/// </summary>
public class GameRoot : MonoBehaviour {
	public static GameRoot instance;
	public static bool isInitalized;

	// Looked up on each access, so the order the components were added in doesn't matter.
	public static GameManager Game { get { return instance.GetComponent<GameManager> (); } }
	public static PlayerManager Players { get { return instance.GetComponent<PlayerManager> (); } }
	public static LanguageManager Local { get { return instance.GetComponent<LanguageManager> (); } }
	public static Loader Loader { get { return instance.GetComponent<Loader> (); } }
	public static QualityManager Quality { get { return instance.GetComponent<QualityManager> (); } }
	public static SoundManager Sound { get { return instance.GetComponent<SoundManager> (); } }
	public static UIManager UI { get { return instance.GetComponent<UIManager> (); } }
	public static AdsManager Ads { get { return instance.GetComponent<AdsManager> (); } }
	public static StoreManager Store { get { return instance.GetComponent<StoreManager> (); } }
	public static Player Player { get { return Players.playerRef; } }

	/// <summary>
	/// World levels start at index 4, where Loader's loading textures start.
	/// </summary>
	public int firstWorldLevel = 4;
	public int menuLevel = 1;

	void Awake() {
		instance = this;
		DontDestroyOnLoad (gameObject);

		// Extensions run in the order they sit on this object.
		System.Array.ForEach (GetComponents<GameplayExtension> (), Game.AddExtension);
		Game.Initialize ();
		Loader.onLevelLoadingDone += HandleLevelLoadingDone;

		isInitalized = true;
	}

	void Start() {
		// The boot scene hands on to the menu.
		Loader.LoadLevel (menuLevel);
	}

	void HandleLevelLoadingDone (int levelIdx) {
		if (levelIdx >= firstWorldLevel) {
			Game.StartGame ();
		}
	}
}
