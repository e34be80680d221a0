/*
 * Holds one car's inspector setup plus its saved progress: xp, level, stats, paint, unlock flag
 * and abilities. Everything persists through PlayerPrefsExt under keys prefixed with the
 * PlayerType name, so LoadData must run before progress values mean anything. Level is derived
 * from xp against the Config.LevelXP thresholds, extended linearly past the table's end and capped
 * at 29. AddXP and AddAbility write their own keys at once, while SaveData writes the whole set.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public Player playerPrefab;
	public string labelLong;
	public CarClass carClass;
	public PlayerType playerType;
	public UnlockType unlockType;
	public int unlockValue;
	public ZeroCarExtension.PickupGroupType unlockingPickup;
	public Paint paint;
	public float health;
	/// <summary>
	/// The single default element is Nothing, and it is the fallback when no abilities are saved.
	/// </summary>
	public PlayerAbilities[] playerAbilities = new PlayerAbilities[1];

	public bool unlocked { get; private set; }
	public Stats currentStats { get; private set; }
	public int level { get; private set; }
	public int xp { get; private set; }

	public int xpNext { get { return GetXPPerLevel (level); } }
	/// <summary>
	/// Fraction of the way through the current level. Example with LevelXP 100, 250, 450: xp 175 is
	/// level 1, so (175 - 100) / (250 - 100) = 0.5; at level 0 the lower bound is 0.
	/// </summary>
	public float xpPercent
	{
		get
		{
			int	nextLevelMinXp	= GetXPPerLevel(level);
			int currLevelMinXp	= GetXPPerLevel(level-1);

			return (float)(xp - currLevelMinXp) / (nextLevelMinXp - currLevelMinXp);
		}
	}

	public PlayerData()
	{
		currentStats = new Stats();
	}
	
	public void LoadData()
	{
		string dataPrefix = saveDataPrefix;

		xp			= PlayerPrefsExt.Get<int>(dataPrefix+"_xp", 0);
		currentStats.Load (dataPrefix);

		//Load Paint
		string colorString = string.Empty;
		Color color = Color.white;

		colorString = PlayerPrefsExt.Get<string>(dataPrefix+"_color", string.Empty);
		// An empty saved string keeps the inspector color. Colors are stored as hex without '#',
		// so it is added before parsing.
		if (colorString != string.Empty)
		{
			ColorUtility.TryParseHtmlString("#"+colorString, out color);
			paint.color = color;
		}

		colorString = PlayerPrefsExt.Get<string>(dataPrefix+"_color2", string.Empty);
		if (colorString != string.Empty)
		{
			ColorUtility.TryParseHtmlString("#"+colorString, out color);
			paint.color2 = color;
		}

		paint.type = (PaintType)PlayerPrefsExt.Get<int>(dataPrefix+"_paintType", (int)paint.type);

		unlocked = PlayerPrefsExt.Get<bool>(dataPrefix+"_unlocked", false);
		// A car with no unlock type and no unlocking pickup counts as unlocked, whatever was
		// saved.
		if (unlockType == UnlockType.None && unlockingPickup == ZeroCarExtension.PickupGroupType.NULL)
			unlocked = true;

		playerAbilities = PlayerPrefsExt.GetEnumArray<PlayerAbilities>(dataPrefix+"_abilities", playerAbilities);


		UpdateLevel();
		UpdateCurrentStats ();
	}


	void UpdateCurrentStats()
	{
	}

	public void SaveData()
	{
		string dataPrefix = saveDataPrefix;

		PlayerPrefsExt.StartBatchEditing();
		
		PlayerPrefsExt.Set(dataPrefix+"_xp", xp);

		PlayerPrefsExt.Set(dataPrefix+"_color", ColorUtility.ToHtmlStringRGBA(paint.color));
		PlayerPrefsExt.Set(dataPrefix+"_color2", ColorUtility.ToHtmlStringRGBA(paint.color2));
		PlayerPrefsExt.Set(dataPrefix+"_paintType", (int)paint.type);

		PlayerPrefsExt.Set(dataPrefix+"_unlocked", unlocked);
		PlayerPrefsExt.SetEnumArray<PlayerAbilities>(dataPrefix+"_abilities", playerAbilities);

		currentStats.Save (dataPrefix);
		
		PlayerPrefsExt.EndBatchEditing();
	}
	
	
	/// <summary>
	/// Example: PlayerType Street2 gives keys such as "Street2_xp"; entries sharing a type share
	/// keys.
	/// </summary>
	private string saveDataPrefix { get { return Enum.GetName(typeof(PlayerType), playerType); } }


	public bool HasAbility(PlayerAbilities ability)
	{
		return (Array.IndexOf(playerAbilities, ability) > -1);
	}
	
	public void AddAbility(PlayerAbilities ability)
	{
		// Duplicates are ignored, and only the abilities key is written here.
		if (Array.IndexOf(playerAbilities, ability) == -1)
		{
			int newSize = playerAbilities.Length+1;
			
			Array.Resize(ref playerAbilities, newSize);
			playerAbilities[newSize-1] = ability;

			PlayerPrefsExt.SetEnumArray<PlayerAbilities>(saveDataPrefix+"_abilities", playerAbilities);
		}
	}

	private bool UpdateLevel()
	{
		// Starts at 0 on a new object, so a first load that lands on level 0 reports no change.
		int levelBefore	= level;
		int maxLevels	= Config.LevelXP.Length;

		//max cap for now
		level	= -1;

		for (int i=0; i<maxLevels; i++)
		{
			// The level is the index of the first threshold xp has not reached. Example with 100,
			// 250, 450: xp 0 is level 0 and xp 300 is level 2.
			if (xp < Config.LevelXP[i])
			{
				level = i;
				break;
			}
		}

		//beyond max cap... let's calculate the increment
		if (level == -1)
		{
			// Past the table, each level costs the last step. Example: 100, 250, 450 gives a step
			// of 200, so xp 450 is level 3 and xp 900 is floor(450 / 200) + 3 = 5. Needs at least
			// two thresholds.
			int maxConfigXp 	= Config.LevelXP[maxLevels-1];
			int maxLevelXpIncr	= maxConfigXp - Config.LevelXP[maxLevels-2];

			level = Mathf.FloorToInt((xp - maxConfigXp) / maxLevelXpIncr) + maxLevels;
		}

		level = level >= 30? 29 : level;

		if (level != levelBefore)
		{
			UpdateCurrentStats ();
		}

		return (level != levelBefore);
	}

	public bool AddXP(int amount)
	{
		// Only the xp key is saved here; the return value tells whether the level changed.
		this.xp += amount;

		PlayerPrefsExt.Set(saveDataPrefix+"_xp", this.xp);

		return UpdateLevel();
	}

	
	/// <summary>
	/// Returns the xp needed to leave the given level, matching UpdateLevel. Example with 100, 250,
	/// 450: level 3 gives 450 + (3 + 1 - 3) * 200 = 650, and xp 650 is exactly level 4.
	/// </summary>
	static int GetXPPerLevel(int level)
	{
		//special case for level -1
		//the xpNext value will be input on the scale
		if (level < 0)
		{
			return 0;
		}

		int maxLevels	= Config.LevelXP.Length;

		if (level < maxLevels)
		{
			return Config.LevelXP[level];
		}
		else
		{
			//amount to add in beyond the max level
			int maxConfigXp 	= Config.LevelXP[maxLevels-1];
			int maxLevelXpIncr	= maxConfigXp - Config.LevelXP[maxLevels-2];

			//figure out the levels beyond the cap xp and multiply its increment
			return maxConfigXp + ((level + 1 - maxLevels) * maxLevelXpIncr);
		}
	}

	/// <summary>
	/// Stats.Reset leaves the cash and packet counters alone. Unlocked and paint are saved
	/// unchanged, and abilities go back to a single Nothing, saved too.
	/// </summary>
	public void Reset()
	{
		xp		= 0;
		level	= 0;
		
		currentStats.Reset();

		playerAbilities = new PlayerAbilities[1];

		SaveData();
	}

	public void SetPaint(Paint newPaint)
	{
		paint.Copy(newPaint);
		SaveData();
	}

	public void DoUnlock()
	{
		// Not saved here; the flag is written on the next SaveData.
		unlocked = true;
	}

	public enum CarClass
	{	
		Classic,
		Street,
		Super,
		Suv,
		Special
	}

	public enum PlayerType
	{
		Default,
		Classic1,
		Classic2,
		Classic3,
		Classic4,
		Street1,
		Street2,
		Street3,
		Street4,
		Super1,
		Super2,
		Super3,
		Super4,
		Super5,
		Super6,
		Super7,
		Suv1,
		Suv2,
		Suv3,
		Suv4,
		Special1,
		Special2,
		Special3,
	}

	public enum UnlockType
	{
		None,
		Cash,
		Drift,
		Jump,
		Distance,
		BestDrift,
		BestJump
	}

	[System.Serializable]
	public class Stats
	{
		#region base stats
		public float	distanceTravelled;
		public float	bestDrift;
		public float	bestJump;
		
		public float	driftDistance;
		public float	jumpDistance;
		public float	rollCount;
		
		public int		cashEarned;
		public int		cashSpent;
		public int		packetsFound;
		#endregion
		
		public void Load(string prefix)
		{
			// Missing keys read as 0.
			distanceTravelled	= PlayerPrefsExt.Get<float>(prefix+"_distanceTravelled", 0);
			bestDrift			= PlayerPrefsExt.Get<float>(prefix+"_bestDrift", 0);
			bestJump			= PlayerPrefsExt.Get<float>(prefix+"_bestJump", 0);
			driftDistance		= PlayerPrefsExt.Get<float>(prefix+"_driftDistance", 0);
			jumpDistance		= PlayerPrefsExt.Get<float>(prefix+"_jumpDistance", 0);
			rollCount			= PlayerPrefsExt.Get<float>(prefix+"_rollCount", 0);
			cashEarned			= PlayerPrefsExt.Get<int>(prefix+"_cashEarned", 0);
			cashSpent			= PlayerPrefsExt.Get<int>(prefix+"_cashSpent", 0);
			packetsFound			= PlayerPrefsExt.Get<int>(prefix+"_packetsFound", 0);
		}
		
		public void Save(string prefix)
		{
			PlayerPrefsExt.Set(prefix+"_distanceTravelled", 	distanceTravelled);
			PlayerPrefsExt.Set(prefix+"_bestDrift", 			bestDrift);
			PlayerPrefsExt.Set(prefix+"_bestJump", 				bestJump);
			PlayerPrefsExt.Set(prefix+"_driftDistance", 		driftDistance);
			PlayerPrefsExt.Set(prefix+"_jumpDistance", 			jumpDistance);
			PlayerPrefsExt.Set(prefix+"_rollCount", 			rollCount);
			PlayerPrefsExt.Set(prefix+"_cashEarned", 			cashEarned);
			PlayerPrefsExt.Set(prefix+"_cashSpent", 			cashSpent);
			PlayerPrefsExt.Set(prefix+"_packetsFound", 			packetsFound);
		}

		public void Reset()
		{
			distanceTravelled	= 0;
			bestDrift			= 0;
			bestJump			= 0;
			
			driftDistance		= 0;
			jumpDistance		= 0;
			rollCount			= 0;
		}
	}

	public enum PlayerAbilities
	{
		Nothing,
		VehicleBox1,
		VehicleBox2,
		VehicleBox3
	}

	[System.Serializable]
	public class Paint
	{
		public PaintType type;
		public Color color = Color.red;
		public Color color2 = Color.grey;

		public Paint()
		{
			color = Color.red;
			color2 = Color.grey;
			type = PaintType.Matte;
		}

		/// <summary>
		/// Copies the fields into a separate object, so later edits to the source do not reach it.
		/// </summary>
		public Paint(Paint source)
		{
			color = source.color;
			color2 = source.color2;
			type = source.type;
		}

		public void Copy(Paint source)
		{
			color = source.color;
			color2 = source.color2;
			type = source.type;
		}
	}

	public enum PaintType
	{
		Matte,
		Gloss,
		Chrome
	}
}
