/*
 * Checks the rules behind player data, unlock conditions, mission failure, time formatting,
 * loading textures, chunk handling and batched prefs. Each test first calls Engine.Reset or goes
 * through Play's Boot, Map or World, so it starts from fresh state. Data-only tests build
 * PlayerData directly. Scene tests drive the game with Run commands and read the results back
 * through Find, Text, Shown and Zero.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests {
	[Fact]
	public void LevelsFollowTheXPTableThenItsLastStepUpToTheCap() {
		Engine.Reset();
		PlayerData car = new PlayerData { paint = new PlayerData.Paint() };
		// 99 XP stays under the first threshold of 100. Adding 76 brings the total to 175, which
		// the asserts expect to give level 1 and half of the way to the next level.
		Assert.False(car.AddXP(99));
		Assert.Equal(100, car.xpNext);
		Assert.True(car.AddXP(76));
		Assert.Equal(1, car.level);
		Assert.Equal(0.5f, car.xpPercent);
		// A further 825 makes 1000 XP in total, expected at level 5 with 1300 as the next
		// threshold. Another 300 reaches level 6, and a grant of 100000 must stop at level 29, the
		// cap.
		car.AddXP(825);
		Assert.Equal(5, car.level);
		Assert.Equal(1300, car.xpNext);
		car.AddXP(300);
		Assert.Equal(6, car.level);
		car.AddXP(100000);
		Assert.Equal(29, car.level);
	}

	[Fact]
	public void AbilitiesAreAddedOnceAndResetKeepsTheCashCounters() {
		Engine.Reset();
		PlayerData car = new PlayerData { paint = new PlayerData.Paint() };
		// Adding VehicleBox1 a second time must not add a duplicate: the array holds two entries,
		// matching the saved list, and a second PlayerData reads it back from prefs.
		car.AddAbility(PlayerData.PlayerAbilities.VehicleBox1);
		car.AddAbility(PlayerData.PlayerAbilities.VehicleBox1);
		Assert.Equal(2, car.playerAbilities.Length);
		Assert.Equal("0,1", PlayerPrefs.GetString("Default_abilities"));
		PlayerData loaded = new PlayerData { paint = new PlayerData.Paint() };
		loaded.LoadData();
		Assert.True(loaded.HasAbility(PlayerData.PlayerAbilities.VehicleBox1));
		car.AddXP(300);
		car.currentStats.cashEarned = 50;
		car.currentStats.bestDrift = 9;
		// Reset must clear level, XP, best drift and abilities but keep cashEarned. Reloading
		// afterwards shows the cleared abilities were written to prefs as well.
		car.Reset();
		Assert.Equal(0, car.level + car.xp);
		Assert.Equal(50, car.currentStats.cashEarned);
		Assert.Equal(0, car.currentStats.bestDrift);
		Assert.False(car.HasAbility(PlayerData.PlayerAbilities.VehicleBox1));
		loaded.LoadData();
		Assert.False(loaded.HasAbility(PlayerData.PlayerAbilities.VehicleBox1));
	}

	[Fact]
	public void EachUnlockRuleUnlocksWhenMetOrShowsItsProgress() {
		Boot();
		// These stats feed the unlock rules before any car is shown. For example, a distance of
		// 12345 is displayed as 12 of 50 km.
		PlayerData.Stats stats = Zero.globalStats;
		stats.distanceTravelled = 12345;
		stats.driftDistance = 1000;
		stats.jumpDistance = 20;
		stats.bestJump = 7;
		stats.bestDrift = 250;
		Run("send GameRoot CollectPickup CityPackets");
		Dictionary<PlayerData.PlayerType, string> labels = new Dictionary<PlayerData.PlayerType, string>();
		// Each press of next records the label under the selected car type, and a later visit to
		// the same type overwrites the earlier one.
		for (int i = 0; i < 9; i++) {
			Run("click Menu/CarSelection/next");
			labels[GameRoot.Players.selectedPlayerType] = Text("Menu/CarSelection/unlockLabel");
		}
		Assert.Equal("Distance travelled: 12/50 km", labels[PlayerData.PlayerType.Street2]);
		Assert.Equal("Total jump: 20/500 m", labels[PlayerData.PlayerType.Super2]);
		Assert.Equal("Best jump: 7/100 m", labels[PlayerData.PlayerType.Suv1]);
		Assert.Equal("Packets found: 1/3", labels[PlayerData.PlayerType.Special1]);
		// These three cars are expected to unlock from the stats set above alone.
		foreach (PlayerData.PlayerType unlocked in new[] { PlayerData.PlayerType.Street1, PlayerData.PlayerType.Super1, PlayerData.PlayerType.Suv2 }) {
			Assert.True(GameRoot.Players.GetPlayerData(unlocked).unlocked);
		}
		// Two more pickups make three packets, meeting the 1/3 rule shown earlier. After three
		// more presses of next, the special car mock must be hidden.
		Run("send GameRoot CollectPickup CityPackets", "send GameRoot CollectPickup CityPackets");
		Run("click Menu/CarSelection/next", "click Menu/CarSelection/next", "click Menu/CarSelection/next");
		Assert.True(GameRoot.Players.GetPlayerData(PlayerData.PlayerType.Special1).unlocked);
		Assert.False(Shown("Menu/CarSelection/specialCarMock"));
		// Stepping back twice selects the car expected to be Suv1, whose best jump of 7 misses its
		// 100 m rule. debugUnlock must unlock it anyway.
		Run("click Menu/CarSelection/prev", "click Menu/CarSelection/prev", "click Menu/CarSelection/debugUnlock");
		Assert.True(GameRoot.Players.GetPlayerData(PlayerData.PlayerType.Suv1).unlocked);
	}

	[Fact]
	public void MissionsFailWhenTheirTimeRunsOutOrTheRaceIsLost() {
		World();
		// The 31-second wait is expected to outlast the time trial, leaving no active mission.
		Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial", "click Hud/Missions/StartPanel/start", "wait 31");
		Assert.Null(GameRoot.Game.Missions.activeMission);
		// The parkour limit is cut to 5 so that a 6-second wait runs it out.
		Find("World/Chunk/Parkour").GetComponent<ParkourMission>().timeLimit = 5;
		Run("send GameRoot EnterMissionArea World/Chunk/Parkour", "click Hud/Missions/StartPanel/start", "wait 6");
		Assert.Null(GameRoot.Game.Missions.activeMission);
		// The race runs for 65 seconds before its three checkpoints are reached, so it counts as
		// lost: no active mission, no money and no completed mission.
		Run("send GameRoot EnterMissionArea World/Chunk/Race", "click Hud/Missions/StartPanel/start", "wait 65");
		for (int i = 0; i < 3; i++) Run("send World/Chunk/Race CheckpointReached");
		Assert.Null(GameRoot.Game.Missions.activeMission);
		Assert.Equal(0, Zero.money);
		Assert.Equal(0, GameRoot.Game.Missions.totalMissionsComplete);
	}

	[Fact]
	public void FormatTimeGivesEachFormat() {
		// 3725.5 s is 1 h, 2 min, 5 s and 50 hundredths. The second argument picks which of these
		// parts appear, and 0 shows all four.
		Assert.Equal("02 : 05 : 50", MissionUI.FormatTime(3725.5f));
		Assert.Equal("05 : 50", MissionUI.FormatTime(3725.5f, 2));
		Assert.Equal("02 : 05", MissionUI.FormatTime(3725.5f, -1));
		Assert.Equal("1 : 02 : 05", MissionUI.FormatTime(3725.5f, -2));
		Assert.Equal("1 : 02 : 05 : 50", MissionUI.FormatTime(3725.5f, 0));
	}

	[Fact]
	public void LoadingTextureIsTheDefaultOutsideTheWorldLevels() {
		Boot();
		Loader loader = GameRoot.Loader;
		// Level 4 must show the city texture, while levels 3 and 6 fall back to the default. The
		// final load of level 1 is not checked.
		loader.LoadLevel(4);
		Assert.Equal("CityLoading", loader.loadingTextureContainer.texture.name);
		loader.LoadLevel(3);
		Assert.Equal("DefaultLoading", loader.loadingTextureContainer.texture.name);
		loader.LoadLevel(6);
		Assert.Equal("DefaultLoading", loader.loadingTextureContainer.texture.name);
		loader.LoadLevel(1);
	}

	[Fact]
	public void AChunkWithoutOverridesKeepsTheCurrentSettingsAndChunksUnload() {
		World();
		// With doOverride off, the 10 and 20 distances must not apply: layer 10 keeps 320, yet the
		// loader still records chunk 2 as loaded.
		LoaderChunk extra = new GameObject("Extra").AddComponent<LoaderChunk>();
		extra.chunkId = 2;
		extra.doOverride = false;
		extra.overrideSettings = new QualityManager.QualitySetting { farDistance = 10, backgroundDistance = 20 };
		Run("wait 0.1");
		Assert.Equal(320, Camera.main.layerCullDistances[10]);
		Assert.Equal(2, GameRoot.Loader.loadedChunkId);
		int unloaded = 0;
		// Unloading the extra chunk leaves one chunk. Unloading all fires the event for it as
		// well, making 2, resets the id to -1 and removes World/Chunk.
		GameRoot.Loader.onChunckUnloaded += chunk => unloaded++;
		GameRoot.Loader.UnloadChunk(extra);
		Assert.Single(GameRoot.Loader.loadedChunks);
		GameRoot.Loader.UnloadAllChunks();
		Assert.Equal(2, unloaded);
		Assert.Equal(-1, GameRoot.Loader.loadedChunkId);
		Assert.Null(Find("World/Chunk"));
	}

	[Fact]
	public void PrefsCommitAtOnceOrOnceAtTheEndOfTheOuterBatch() {
		Engine.Reset();
		PlayerPrefs.Save();
		// After the reset, flag is unset, so the default of true comes back.
		Assert.True(PlayerPrefsExt.Get<bool>("flag", true));
		PlayerPrefsExt.StartBatchEditing();
		// Batches nest: ending the inner batch must not write flag to the file. Only ending the
		// outer batch commits it, stored as int 0.
		PlayerPrefsExt.StartBatchEditing();
		PlayerPrefsExt.Set("flag", false);
		PlayerPrefsExt.EndBatchEditing();
		Assert.DoesNotContain("flag", File.ReadAllText("playerprefs.txt"));
		PlayerPrefsExt.EndBatchEditing();
		Assert.Contains("flag\ti\t0", File.ReadAllText("playerprefs.txt"));
		// Outside a batch, Set writes to the file at once.
		PlayerPrefsExt.Set(PlayerPrefsExt.PrefKeys.Money, 5);
		Assert.Contains("Money\ti\t5", File.ReadAllText("playerprefs.txt"));
		Assert.False(PlayerPrefsExt.Get<bool>("flag", true));
	}
}
