/*
 * Runs the gameplay lifecycle as a small state machine over GameplayStates. Each lifecycle call is
 * first forwarded to every registered GameplayExtension, in the order they were added, and only
 * then is the manager's own state updated. Pausing, sending the app to the background and quitting
 * all flush data through each extension's SaveAll and then PlayerPrefsExt.SavePrefs. Pause and
 * control-lock changes are broadcast through events, and ZeroCar and Missions fetch their
 * extensions lazily. An extension added after a lifecycle call misses that call.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	public delegate void ControlLockChanged(bool locked);
	public event ControlLockChanged onControlsLocked;

	public delegate void PauseGameChanged(bool paused);
	public event PauseGameChanged onGamePauseChanged;


	public PathologicalGames.SpawnPool defaultSpawnPool;
	public bool controlsLocked {get; private set;}
	public GameplayStates gameState {get; private set;}

	/// <summary>
	/// Tells UnpauseGame whether to return to Started or Idle; StartGame sets it and EndGame clears
	/// it.
	/// </summary>
	private bool gameStarted;
	private GameplayStates stateBeforeAppPause;
	private GameplayExtension[] extensions = new GameplayExtension[0];

	//non-critical references
	private ZeroCarExtension zeroCar;
	private MissionManager	 missions;

	void Awake()
	{
		gameState = GameplayStates.Idle;
	}

	public void Initialize()
	{
		System.Array.ForEach(extensions, extension => extension.Initialize());

		gameState = GameplayStates.Idle;
	}

	public void StartGame()
	{
		System.Array.ForEach (extensions, extension => extension.StartGame ());

		gameState = GameplayStates.Started;
		gameStarted = true;
	}

	public void PauseGame()
	{
		System.Array.ForEach (extensions, extension => extension.PauseGame ());
		gameState = GameplayStates.Paused;
		
		SaveAll();

		// Listeners are told only after SaveAll has run.
		if (onGamePauseChanged != null)
			onGamePauseChanged(true);
	}

	public void UnpauseGame()
	{
		System.Array.ForEach (extensions, extension => extension.UnpauseGame ());

		if (gameStarted)
		{
			gameState = GameplayStates.Started;
		}
		else
		{
			gameState = GameplayStates.Idle;
		}

		if (onGamePauseChanged != null)
			onGamePauseChanged(false);
	}

	public void EndGame(EndGameType endGameType)
	{
		System.Array.ForEach (extensions, extension => extension.EndGame (endGameType));

		// Controls are unlocked here without raising onControlsLocked.
		controlsLocked	= false;
		gameState		= GameplayStates.Ended;
		gameStarted		= false;
	}

	void SaveAll()
	{
		System.Array.ForEach(extensions, extension => extension.SaveAll());
		//commit save to player prefs
		PlayerPrefsExt.SavePrefs();
	}

	public void AddExtension(GameplayExtension extension)
	{
		// Grows the array by one and appends, so extensions keep their registration order; nothing
		// stops the same instance from being added twice.
		int newExtIdx = extensions.Length;

		System.Array.Resize(ref extensions, newExtIdx+1);

		extensions[newExtIdx]	= extension;
	}

	public T GetExtension<T>() where T : GameplayExtension
	{
		// Matches the exact runtime type, so a subclass of T is not found; returns null when
		// nothing matches.
		return (T)System.Array.Find (extensions, match => match.GetType() == typeof(T));
	}

	public void LockControls(bool flag=true)
	{
		controlsLocked = flag;

		//fire event
		if (onControlsLocked != null)
			onControlsLocked(controlsLocked);
	}


	public enum EndGameType
	{
		Default,
		Killed,
		Reset
	}
	
	
	public enum GameplayStates
	{
		Idle = 0,
		Started,
		Paused,
		Ended
	}


	public bool gameEnded {get {return gameState == GameplayStates.Ended;}}


	void OnApplicationQuit()
	{
		SaveAll();
	}
	
	/// <summary>
	/// The app going to background or returning drives the game's own pause. Returning keeps a
	/// pause the player made and the state the game had before.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			// Captured before PauseGame overwrites gameState. Example: an Ended game goes to
			// Paused; on return UnpauseGame sets Idle because gameStarted is false, and the next
			// step restores Ended.
			stateBeforeAppPause = gameState;
			PauseGame();
		}
		else if (stateBeforeAppPause != GameplayStates.Paused)
		{
			UnpauseGame();
			gameState = stateBeforeAppPause;
		}
	}

	public ZeroCarExtension ZeroCar
	{
		get
		{
			// Only a found extension is cached; while the field is null, the lookup runs again on
			// each access.
			if (zeroCar != null)
				return zeroCar;

			zeroCar = this.GetExtension<ZeroCarExtension>();

			return zeroCar;
		}
	}

	public MissionManager Missions
	{
		get
		{
			if (missions != null)
				return missions;

			missions = this.GetExtension<MissionManager>();

			return missions;
		}
	}
}
