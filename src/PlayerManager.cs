/*
 * Owns every car's PlayerData, loads each one on Start, and tracks the selected car and the
 * spawned Player instance. IncreaseXP adds xp to the selected car and raises onPlayerLevelChanged
 * only when its level moved.
 */
using System;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	public delegate void PlayerLevelChangedDelegate();

	public event PlayerLevelChangedDelegate onPlayerLevelChanged;

	public PlayerData[] players;
	public PlayerData selectedPlayer { get; private set; }
	public PlayerData.PlayerType selectedPlayerType { get; private set; }

	public Player playerRef { get; private set; }

	/// <summary>
	/// Throws while no player is selected, since selectedPlayer starts null.
	/// </summary>
	public int level { get { return selectedPlayer.level; } }

	void Start ()
	{
		foreach (PlayerData p in players)
		{
			p.LoadData();
		}
	}

	public PlayerData GetPlayerData(PlayerData.PlayerType playerType)
	{
		return Array.Find(players, match => match.playerType == playerType);
	}

	public PlayerData SelectPlayer(PlayerData.PlayerType playerType)
	{
		PlayerData p = GetPlayerData(playerType);

		// On an unknown type, the previous selection stays in place.
		if (p == null)
		{
			Debug.LogError("PlayerManager > can't find player with type: "+playerType);
			return null;
		}

		selectedPlayer		= p;
		selectedPlayerType	= playerType;

		return selectedPlayer;
	}

	public void SetPlayer(Player playerInstance)
	{
		playerRef = playerInstance;
	}

	public void IncreaseXP(int xp)
	{
		bool levelChanged = selectedPlayer.AddXP(xp);

		if (levelChanged && onPlayerLevelChanged != null)
			onPlayerLevelChanged();
	}
}
