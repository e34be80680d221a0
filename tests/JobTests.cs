/*
 * Drives the game end to end through xUnit facts. Each fact starts through Boot, World or Map from
 * the statically imported Play helpers, sometimes seeding PlayerPrefs in a setup action first. It
 * then plays text commands through Run (click, press, release, slide, toggle, send, wait) and
 * checks label text, visibility and manager state. Boot(keepPrefs: true) restarts without clearing
 * saved data, so a fact can check what survives a restart. Speeds, distances and nitro levels
 * follow from the stub car's fixed speeds and burn rate.
 */
using System.Collections.Generic;
using System.Globalization;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test a job of JOBS.md, played through the example's scenes and commands.</summary>
public class JobTests {
	[Fact]
	public void BootReachesEveryManagerAndAppliesSavedData() {
		// The setup action seeds PlayerPrefs before the managers start, so each assertion below
		// checks that a saved value was read and applied at boot.
		Boot(() => {
			PlayerPrefs.SetInt("Classic2_unlocked", 1);
			PlayerPrefs.SetInt("Money", 700);
			PlayerPrefs.SetInt("MissionsComplete", 3);
			PlayerPrefs.SetString("Language", "es");
			PlayerPrefs.SetInt("QualityLevel", 0);
			PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		});
		Assert.True(GameRoot.isInitalized);
		Assert.All(new Component[] { GameRoot.Game, GameRoot.Players, GameRoot.Local, GameRoot.Loader, GameRoot.Quality, GameRoot.Sound, GameRoot.UI, GameRoot.Ads, GameRoot.Store }, Assert.NotNull);
		Assert.NotNull(GameRoot.Game.GetExtension<FlurryExtension>());
		Assert.Equal(700, Zero.money);
		Assert.Equal(3, GameRoot.Game.Missions.totalMissionsComplete);
		Assert.True(GameRoot.Players.GetPlayerData(PlayerData.PlayerType.Classic2).unlocked);
		Assert.Equal("es", GameRoot.Local.currentLanguage);
		Assert.Equal(QualityManager.QualityLevel.Low, GameRoot.Quality.qualityLevel);
		float decibels;
		GameRoot.Sound.sfxMixer.GetFloat("MusicVolume", out decibels);
		// A saved music volume of 0.5 must reach the mixer in decibels: 20 × log10(0.5) ≈ −6.02,
		// checked to two decimals.
		Assert.Equal(-6.02f, decibels, 2);
	}

	[Fact]
	public void CarSelectionBrowsesBuysAndPlaysTheCar() {
		Boot();
		// Browsing starts on Super Sprint, and the location buttons stay hidden until Play is
		// pressed.
		Assert.Equal("Super Sprint", Text("Menu/CarSelection/carNameLabel"));
		Assert.True(Shown("Menu/CarSelection/Super"));
		Assert.False(Shown("Menu/Location1"));
		// Three steps forward reach the special car's placeholder, and a fourth reaches Classic
		// Coupe.
		Run("click Menu/CarSelection/next", "click Menu/CarSelection/next", "click Menu/CarSelection/next");
		Assert.True(Shown("Menu/CarSelection/specialCarMock"));
		Run("click Menu/CarSelection/next");
		Assert.Equal("Classic Coupe", Text("Menu/CarSelection/carNameLabel"));
		// Back one then forward two lands one car past Classic Coupe, priced 2,000 with a
		// thousands separator; the car after it shows no price.
		Run("click Menu/CarSelection/prev", "click Menu/CarSelection/next", "click Menu/CarSelection/next");
		Assert.Equal("2,000", Text("Menu/CarSelection/unlockButton/priceLabel"));
		Run("click Menu/CarSelection/next");
		Assert.False(Shown("Menu/CarSelection/unlockButton/priceLabel"));
		Run("click Menu/CarSelection/prev");
		// With no money the purchase fails with a message and spends nothing; after adding 2,500
		// it succeeds, leaving 2,500 − 2,000 = 500.
		Run("click Menu/CarSelection/unlockButton");
		Assert.Equal("Not enough money", Text("GameRoot/Message/label"));
		Assert.Equal(0, Zero.globalStats.cashSpent);
		Zero.AddMoney(2500);
		Run("click Menu/CarSelection/unlockButton");
		Assert.Equal("Car bought", Text("GameRoot/Message/label"));
		Assert.Equal(500, Zero.money);
		// Playing the bought car saves its index as LastCar and spawns a clone of its prefab once
		// the location has loaded.
		Run("click Menu/CarSelection/playButton", "click Menu/Location1", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("LastCar"));
		Assert.Equal(GameManager.GameplayStates.Started, GameRoot.Game.gameState);
		Assert.Equal("Classic2(Clone)", GameRoot.Player.gameObject.name);
	}

	[Fact]
	public void CarDataIsSavedAndLoadedPerCar() {
		Boot();
		PlayerData car = GameRoot.Players.GetPlayerData(PlayerData.PlayerType.Classic2);
		// Changes must survive a restart that keeps PlayerPrefs: 300 XP gives level 2, and unlock,
		// stats and paint are stored per car, so Street2 stays locked.
		car.AddXP(300);
		car.DoUnlock();
		car.currentStats.bestJump = 12;
		car.SetPaint(new PlayerData.Paint { type = PlayerData.PaintType.Chrome, color = Color.black });
		Boot(keepPrefs: true);
		car = GameRoot.Players.GetPlayerData(PlayerData.PlayerType.Classic2);
		Assert.Equal(2, car.level);
		Assert.True(car.unlocked);
		Assert.Equal(12, car.currentStats.bestJump);
		Assert.Equal(PlayerData.PaintType.Chrome, car.paint.type);
		Assert.Equal(Color.black, car.paint.color);
		Assert.False(GameRoot.Players.GetPlayerData(PlayerData.PlayerType.Street2).unlocked);
	}

	[Fact]
	public void AnUnknownCarKeepsTheSelectionAndOnlyLevelChangesAreReported() {
		Boot();
		PlayerManager players = GameRoot.Players;
		PlayerData selected = players.selectedPlayer;
		// Default is not a selectable car, so SelectPlayer returns null and leaves the current
		// selection in place.
		Assert.Null(players.SelectPlayer(PlayerData.PlayerType.Default));
		Assert.Same(selected, players.selectedPlayer);
		int changes = 0;
		players.onPlayerLevelChanged += () => changes++;
		// The first 50 XP stays within the level and raises no event; the next 50 crosses into a
		// new level, so the handler counts exactly one.
		players.IncreaseXP(50);
		Assert.Equal(0, changes);
		players.IncreaseXP(50);
		Assert.Equal(1, changes);
	}

	[Fact]
	public void TheCarTakesItsPaintDrivesOnNitroAndRespawns() {
		World();
		Player car = GameRoot.Player;
		Renderer body = car.paintRenderers[0];
		// The spawned car is an instance, so its renderers differ from the prefab's; repainting
		// changes the material colour but keeps the material named CarPaint.
		Assert.NotSame(GameRoot.Players.selectedPlayer.playerPrefab.paintRenderers[0], body);
		Assert.Equal(Color.red, body.sharedMaterials[0].color);
		car.ChangePaint(new PlayerData.Paint { color = Color.black });
		Assert.Equal(Color.black, body.sharedMaterials[0].color);
		Assert.Equal("CarPaint", body.sharedMaterials[0].name);
		// One second of boost burns 0.25 from a full tank, leaving about 0.75, while boostSpeed 45
		// carries the car more than 30 along z.
		Run("press Hud/Accel", "press Hud/Boost", "wait 1", "release Hud/Boost", "release Hud/Accel");
		Assert.InRange(car.nitroValue, 0.7f, 0.8f);
		Assert.True(car.position.z > 30);
		// 0.75 + 0.5 would pass 1, so the recharge is expected to cap the nitro at 1.
		car.RechargeNitro(0.5f);
		Assert.Equal(1f, car.nitroValue);
		// After a respawn at height 0 the car stands 0.5 higher; while it is locked, VehicleParent
		// zeroes its velocity, so pressing Accel leaves it in place.
		car.RespawnAt(new Vector3(5, 0, 5), Quaternion.identity);
		car.Lock();
		Run("press Hud/Accel", "wait 0.5", "release Hud/Accel");
		Assert.Equal(new Vector3(5, 0.5f, 5), car.position);
		Assert.NotEqual(0, car.motor.boostBurnRate);
		// Buying unlimited boost zeroes the burn rate on the car in play and also on a car made
		// from the prefab afterwards.
		StoreEvents.RecordPurchase(ZeroCarAssets.UNLIM_BOOST);
		Assert.Equal(0, car.motor.boostBurnRate);
		Player another = ((GameObject)Object.Instantiate(GameRoot.Players.selectedPlayer.playerPrefab.gameObject)).GetComponent<Player>();
		Assert.Equal(0, another.motor.boostBurnRate);
	}

	[Fact]
	public void GaragePreviewsPaintSellsItAndPutsTheCameraBack() {
		// The seeded 2,000 is enough for the Gloss price of 1,500 and leaves 500.
		World(() => PlayerPrefs.SetInt("Money", 2000));
		Transform cam = Camera.main.transform;
		float height = cam.position.y;
		// Entering the garage shows the base price of 500 and the money, and lifts the camera more
		// than one unit above its driving height.
		Run("send GameRoot EnterGarage Hud/Garage");
		Assert.Equal("500", Text("Hud/Garage/priceLabel"));
		Assert.Equal("2,000", Text("Hud/Garage/moneyLabel"));
		Assert.True(cam.position.y > height + 1);
		// Hue 0.5 is cyan, so the main colour becomes 00FFFFFF at full alpha.
		Run("slide Hud/Garage/picker/hue 0.5");
		Assert.Equal("00FFFFFF", ColorUtility.ToHtmlStringRGBA(GameRoot.Player.carPaint.color));
		Assert.Equal("99FFFFFF", ColorUtility.ToHtmlStringRGBA(GameRoot.Player.carPaint.color2));
		// The finish toggles act as a group, so turning on Gloss turns Matte off and raises the
		// price to 1,500.
		Run("toggle Hud/Garage/Gloss");
		Assert.False(Find("Hud/Garage/Matte").GetComponent<Toggle>().isOn);
		Assert.Equal("1,500", Text("Hud/Garage/priceLabel"));
		// Buying spends 1,500, closes the garage, saves the finish as 1 under the Classic1 key and
		// returns the camera to its height within three decimals.
		Run("click Hud/Garage/buy");
		Assert.Equal(500, Zero.money);
		Assert.False(Shown("Hud/Garage"));
		Assert.Equal(1, PlayerPrefs.GetInt("Classic1_paintType"));
		Assert.Equal(height, cam.position.y, 3);
		// Moving the hue while the garage is closed is undone on the next entry, which reloads the
		// bought paint's hue of 0.5.
		Run("slide Hud/Garage/picker/hue 0", "send GameRoot EnterGarage Hud/Garage");
		Assert.Equal(0.5f, Find("Hud/Garage/picker/hue").GetComponent<Slider>().value);
		Run("toggle Hud/Garage/Chrome");
		Assert.False(Find("Hud/Garage/Gloss").GetComponent<Toggle>().isOn);
		// Leaving without buying discards the Chrome preview, restores Gloss and unlocks the
		// controls.
		Run("click Hud/Garage/exit");
		Assert.Equal(PlayerData.PaintType.Gloss, GameRoot.Player.carPaint.type);
		Assert.False(GameRoot.Game.controlsLocked);
	}

	[Fact]
	public void LifecyclePassesStatesAndSavesOnPauseAndQuit() {
		Boot();
		GameManager game = GameRoot.Game;
		// The pause command gives Paused, and resume returns to the state held before: Idle in the
		// menu, Started in the world.
		Run("pause");
		Assert.Equal(GameManager.GameplayStates.Paused, game.gameState);
		Run("resume");
		Assert.Equal(GameManager.GameplayStates.Idle, game.gameState);
		World();
		game = GameRoot.Game;
		Assert.Equal(GameManager.GameplayStates.Started, game.gameState);
		Zero.AddMoney(100);
		Run("pause", "resume");
		Assert.Equal(GameManager.GameplayStates.Started, game.gameState);
		// A pause the player chose survives a pause and resume: the state stays Paused until the
		// in-game resume button is clicked.
		Run("click Hud/PauseButton", "pause", "resume");
		Assert.Equal(GameManager.GameplayStates.Paused, game.gameState);
		Run("click Hud/Pause/PauseGroup/resume");
		bool locked = false;
		game.onControlsLocked += flag => locked = flag;
		game.LockControls();
		Assert.True(locked);
		Assert.Null(game.GetExtension<GameplayExtension>());
		// Ending the game during a started mission leaves it ended with no active mission, even
		// across a pause and resume.
		Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial", "click Hud/Missions/StartPanel/start");
		game.EndGame(GameManager.EndGameType.Default);
		Run("pause", "resume");
		Assert.True(game.gameEnded);
		Assert.Null(game.Missions.activeMission);
		Zero.AddMoney(50);
		// Quitting saves the money, so after the restart it is 100 + 50 = 150.
		Run("quit");
		Boot(keepPrefs: true);
		Assert.Equal(150, Zero.money);
	}

	[Fact]
	public void PauseScreenStopsTimeAndOffersTheExitOnlyDuringAMission() {
		World();
		Run("click Hud/PauseButton");
		// The pause screen stops time; its mission exit shows only while a mission runs, and using
		// that exit returns to free roam with time running again.
		Assert.True(Shown("Hud/Pause/PauseGroup") && Shown("Hud/Pause/TopPanel"));
		Assert.False(Shown("Hud/Pause/PauseGroup/exitMission"));
		Assert.Equal(0, Time.timeScale);
		Run("click Hud/Pause/PauseGroup/resume");
		Assert.False(Shown("Hud/Pause/PauseGroup") || Shown("Hud/Pause/TopPanel"));
		Assert.Equal(1, Time.timeScale);
		Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial", "click Hud/Missions/StartPanel/start", "click Hud/PauseButton");
		Assert.True(Shown("Hud/Pause/PauseGroup/exitMission"));
		Run("click Hud/Pause/PauseGroup/exitMission");
		Assert.True(Shown("Hud/Missions/FreeRoam"));
		Assert.False(Shown("Hud/Pause/PauseGroup"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HudShowsSpeedDistanceNitroAndTheAdCountdown() {
		World();
		// Four seconds at topSpeed 30 m/s give 30 × 3.6 = 108 km/h and about 120 m, shown as 0.1
		// km; the nitro is untouched.
		Run("press Hud/Accel", "wait 4");
		Assert.Equal("108", Text("Hud/Missions/FreeRoam/speedLabel"));
		Assert.Equal("0.1", Text("Hud/Missions/FreeRoam/distanceLabel"));
		Assert.Equal(1f, Find("Hud/Missions/FreeRoam/nitroSlider").GetComponent<Slider>().value);
		// The ad label is empty after 54 seconds of play and reads 'Ad in 3' three seconds later;
		// it follows a language change and clears when ads are turned off.
		Run("release Hud/Accel", "wait 50");
		Assert.Equal("", Text("Hud/Missions/FreeRoam/adTimerLabel"));
		Run("wait 3");
		Assert.Equal("Ad in 3", Text("Hud/Missions/FreeRoam/adTimerLabel"));
		GameRoot.Local.SetLanguage("es");
		Run("wait 0.5");
		Assert.StartsWith("Anuncio en", Text("Hud/Missions/FreeRoam/adTimerLabel"));
		GameRoot.Ads.disableAds = true;
		Run("wait 0.5");
		Assert.Equal("", Text("Hud/Missions/FreeRoam/adTimerLabel"));
		// Once the car is destroyed the HUD stops writing its speed, so a value set by hand stays.
		Object.Destroy(GameRoot.Player.gameObject);
		Run("wait 1");
		Find("Hud/Missions/FreeRoam/speedLabel").GetComponent<Text>().text = "stopped";
		Run("wait 1");
		Assert.Equal("stopped", Text("Hud/Missions/FreeRoam/speedLabel"));
	}

	[Fact]
	public void AMissionIsOfferedPlayedAndPaidOnce() {
		World();
		Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial");
		// With no best time yet the start panel shows dashes, and leaving the area hides the
		// panel.
		Assert.Equal("City Sprint", Text("Hud/Missions/StartPanel/missionName"));
		Assert.Equal("-- : -- : --", Text("Hud/Missions/StartPanel/missionBest"));
		Run("send GameRoot ExitMissionArea World/Chunk/TimeTrial");
		Assert.False(Shown("Hud/Missions/StartPanel"));
		// Each play waits 'play' seconds, reaches three checkpoints, pays 1,000 and hands the HUD
		// back to free roam, so money reads 1,000 and then 2,000.
		for (int play = 1; play <= 2; play++) {
			Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial", "click Hud/Missions/StartPanel/start");
			Assert.True(Shown("Hud/Missions/TimeTrialHud") && !Shown("Hud/Missions/FreeRoam") && !Shown("Hud/Missions/StartPanel"));
			Run("wait " + play, "send World/Chunk/TimeTrial CheckpointReached", "send World/Chunk/TimeTrial CheckpointReached", "send World/Chunk/TimeTrial CheckpointReached");
			Assert.True(Shown("Hud/Missions/FreeRoam") && !Shown("Hud/Missions/TimeTrialHud") && !Shown("Hud/Missions/StartPanel"));
			Assert.Equal("1,000", Text("GameRoot/rewardUI/amountLabel"));
			Assert.Equal(1000 * play, Zero.money);
		}
		// Repeating the mission counts it as complete once, yet both plays add XP, 2,000 in all,
		// and the best time kept is the first play's one second.
		Assert.Equal(1, GameRoot.Game.Missions.totalMissionsComplete);
		Assert.Equal(2000, GameRoot.Players.selectedPlayer.xp);
		Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial");
		Assert.StartsWith("00 : 01", Text("Hud/Missions/StartPanel/missionBest"));
	}

	[Fact]
	public void MissionHudsShowCheckpointsTimersPositionAndEndTimer() {
		World();
		// One second into the time trial, after the first of three checkpoints, the checkpoint
		// timer reads 29 and some seconds.
		Run("send GameRoot EnterMissionArea World/Chunk/TimeTrial", "click Hud/Missions/StartPanel/start", "wait 1", "send World/Chunk/TimeTrial CheckpointReached", "wait 0.2");
		Assert.Equal("1", Text("Hud/Missions/TimeTrialHud/checkpointIndex"));
		Assert.Equal("/3", Text("Hud/Missions/TimeTrialHud/checkpointTotal"));
		Assert.StartsWith("00 : 01", Text("Hud/Missions/TimeTrialHud/missionTimer"));
		Assert.StartsWith("29 :", Text("Hud/Missions/TimeTrialHud/checkpointTimer"));
		GameRoot.Game.Missions.EndMission(false);
		// After 22 seconds without checkpoints the racer is last of four, and reaching one
		// checkpoint puts it first.
		Run("send GameRoot EnterMissionArea World/Chunk/Race", "click Hud/Missions/StartPanel/start", "wait 22");
		Assert.Equal("4/4", Text("Hud/Missions/RacingHud/positionText"));
		Run("send World/Chunk/Race CheckpointReached", "wait 0.2");
		Assert.Equal("1/4", Text("Hud/Missions/RacingHud/positionText"));
		GameRoot.Game.Missions.EndMission(false);
		// With a 12 s limit the end timer is hidden with 11 s left and shown by 9 s left, reading
		// 08 and some seconds.
		Find("World/Chunk/Parkour").GetComponent<ParkourMission>().timeLimit = 12;
		Run("send GameRoot EnterMissionArea World/Chunk/Parkour", "click Hud/Missions/StartPanel/start", "wait 1");
		Assert.False(Shown("Hud/Missions/ParkourHud/endTimer"));
		Run("wait 2");
		Assert.StartsWith("08 :", Text("Hud/Missions/ParkourHud/endTimer"));
		Assert.True(Shown("Hud/Missions/ParkourHud/endTimer"));
		// A mission HUD that does not belong to the running mission is switched off again within
		// 0.3 s.
		Find("Hud/Missions/RacingHud").SetActive(true);
		Run("wait 0.3");
		Assert.False(Shown("Hud/Missions/RacingHud"));
	}

	[Fact]
	public void ALocationOpensByMissionsOrByBuyingAndStaysOpen() {
		// The seeded 1,000 is not enough; after adding 2,000 the purchase leaves 0, so Location2
		// costs 3,000, and it stays open after a restart.
		Map(() => PlayerPrefs.SetInt("Money", 1000));
		Assert.False(Shown("Menu/Location1/lockedOverlay"));
		Assert.True(Shown("Menu/Location2/lockedOverlay"));
		Assert.False(Find("Menu/Location2").GetComponent<Button>().interactable);
		Assert.Equal("Complete missions: 0/2", Text("Menu/Location2/counterLabel"));
		Run("click Menu/Location2/unlockButton");
		Assert.Equal("Not enough money", Text("GameRoot/Message/label"));
		Zero.AddMoney(2000);
		Run("click Menu/Location2/unlockButton");
		Assert.Equal(0, Zero.money);
		Assert.False(Shown("Menu/Location2/lockedOverlay"));
		Map(keepPrefs: true);
		Assert.True(Find("Menu/Location2").GetComponent<Button>().interactable);
		// With both required missions done, the location shows no unlock button.
		Map(() => PlayerPrefs.SetInt("MissionsComplete", 2));
		Assert.False(Shown("Menu/Location2/unlockButton"));
	}

	[Fact]
	public void SettingsApplyAtOnceAndAreKeptForTheNextStart() {
		Boot();
		// Changes apply at once: sfx volume 0 gives −80 dB, since log10(0) has no finite value,
		// and choosing High turns Medium off.
		Run("slide Menu/Settings/musicVol 0.5", "slide Menu/Settings/sfxVol 0", "toggle Menu/Settings/quality/High", "toggle Menu/Settings/language/es");
		float decibels;
		GameRoot.Sound.sfxMixer.GetFloat("SfxVolume", out decibels);
		Assert.Equal(-80, decibels);
		Assert.Equal(0.5f, GameRoot.Sound.musicVolume);
		Assert.Equal(QualityManager.QualityLevel.High, GameRoot.Quality.qualityLevel);
		Assert.False(Find("Menu/Settings/quality/Medium").GetComponent<Toggle>().isOn);
		Assert.Equal("es", GameRoot.Local.currentLanguage);
		// After a restart that keeps PlayerPrefs the controls show the saved choices and texts
		// come in Spanish.
		Boot(keepPrefs: true);
		Assert.Equal(0.5f, Find("Menu/Settings/musicVol").GetComponent<Slider>().value);
		Assert.True(Find("Menu/Settings/quality/High").GetComponent<Toggle>().isOn);
		Assert.True(Find("Menu/Settings/language/es").GetComponent<Toggle>().isOn);
		Assert.Equal("Coche misterioso", GameRoot.Local.GetText("Car.Special1"));
	}

	[Fact]
	public void LanguageComesFromTheSystemThenTheSavedChoiceThenTheOverride() {
		// The UI culture is swapped for the test and restored in finally, so later tests see the
		// old one.
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			CultureInfo.CurrentUICulture = new CultureInfo("es");
			Boot();
			Assert.Equal("es", GameRoot.Local.currentLanguage);
			// A saved language wins over the system culture.
			Boot(() => PlayerPrefs.SetString("Language", "en"));
			Assert.Equal("en", GameRoot.Local.currentLanguage);
			// Booting by hand lets the override be set after the scene loads but before time runs;
			// it then wins over the saved 'en'.
			Engine.Reset(true);
			Scenes.Register();
			Application.LoadLevel(0);
			GameRoot.Local.overrideLanguage = "es";
			Host.Wait(0.5f);
			Assert.Equal("es", GameRoot.Local.currentLanguage);
		} finally {
			CultureInfo.CurrentUICulture = culture;
		}
		string notified = null;
		GameRoot.Local.onLanguageChanged += code => notified = code;
		// SetLanguage raises onLanguageChanged with the code and saves it; a key with no text
		// comes back as the key itself.
		GameRoot.Local.SetLanguage("en");
		Assert.Equal("en", notified);
		Assert.Equal("en", PlayerPrefs.GetString("Language"));
		Assert.Equal("Car bought", GameRoot.Local.GetText("Menu.CarBought"));
		Assert.Equal("No.Such.Key", GameRoot.Local.GetText("No.Such.Key"));
	}

	[Fact]
	public void StatsPageShowsWhatWasPlayed() {
		World();
		// The pause command saves the stats: 120 m of driving shows as 0.1 km, one packet of eight
		// is counted, and no cash has been spent.
		Run("press Hud/Accel", "wait 4", "release Hud/Accel", "send GameRoot CollectPickup DesertPackets", "pause");
		Boot(keepPrefs: true);
		Run("click Menu/openStats");
		string stats = Text("Menu/Stats/output");
		Assert.Contains("Distance travelled: 0.1 km", stats);
		Assert.Contains("Packets found: 1/8", stats);
		Assert.Contains("Cash spent: $0", stats);
	}

	[Fact]
	public void RewardStaysThreeSecondsFromTheLatestReward() {
		Boot();
		RewardUI reward = GameRoot.UI.rewardUI;
		// The reward stays three seconds from the latest one: the second reward at 2 s keeps it up
		// at 4 s, and it is gone by 5.2 s.
		reward.Show(250, "Bonus");
		Assert.Equal("Bonus", Text("GameRoot/rewardUI/messageLabel"));
		Run("wait 2");
		GameRoot.UI.ShowReward(100);
		Assert.Equal("Reward!", Text("GameRoot/rewardUI/messageLabel"));
		Assert.Equal("100", Text("GameRoot/rewardUI/amountLabel"));
		Run("wait 2");
		Assert.True(reward.gameObject.activeSelf);
		Run("wait 1.2");
		Assert.False(reward.gameObject.activeSelf);
	}

	[Fact]
	public void LoaderShowsItsPanelAndTextureAndReportsTheLoad() {
		Boot();
		Loader loader = GameRoot.Loader;
		List<string> events = new List<string>();
		loader.onLevelLoadingStarted += level => events.Add("started " + level);
		loader.onLevelLoadingDone += level => events.Add("done " + level);
		// Level 5 shows the full overlay with the desert texture, while the four-argument call
		// shows the simple loader instead.
		loader.LoadLevel(5);
		Assert.True(loader.loaderOverlay.gameObject.activeSelf && loader.isLoading);
		Assert.Equal("DesertLoading", loader.loadingTextureContainer.texture.name);
		Run("wait 0.3");
		Assert.False(loader.loaderOverlay.gameObject.activeSelf);
		Assert.NotNull(Find("World"));
		loader.LoadLevel(1, false, true, false);
		Assert.True(loader.loaderSimple.gameObject.activeSelf && loader.isLoading);
		// Three show steps bring the progress bar to 0.6; when loading ends it reads 1 and the
		// world is gone.
		Run("show", "show", "show");
		Assert.Equal(0.6f, loader.progressSlider.value, 3);
		Run("wait 0.2");
		Assert.False(loader.isLoading || loader.loaderSimple.gameObject.activeSelf);
		Assert.Equal(1, loader.progressSlider.value);
		Assert.Null(Find("World"));
		// Each load reports started and then done, level 5 before level 1.
		Assert.Equal(new[] { "started 5", "done 5", "started 1", "done 1" }, events);
	}

	[Fact]
	public void AChunkRegistersAppliesItsOverridesAndFollowsQuality() {
		World();
		Camera cam = Camera.main;
		LoaderChunk chunk = Find("World/Chunk").GetComponent<LoaderChunk>();
		// The world's chunk registers with the Loader as id 1 and sets cull distances for layers 8
		// to 10 and the far clip plane; High quality raises layer 10 to 500 and turns fog off.
		Assert.Equal(chunk, GameRoot.Loader.loadedChunks[0]);
		Assert.Equal(1, GameRoot.Loader.loadedChunkId);
		Assert.Equal(new float[] { 80, 160, 150 }, new[] { cam.layerCullDistances[8], cam.layerCullDistances[9], cam.layerCullDistances[10] });
		Assert.Equal(700, cam.farClipPlane);
		GameRoot.Quality.SetQualityLevel(QualityManager.QualityLevel.High);
		Assert.Equal(500, cam.layerCullDistances[10]);
		Assert.False(RenderSettings.fog);
		// Unloading by id raises onChunckUnloaded with the chunk, empties the list and removes the
		// chunk's object.
		List<LoaderChunk> unloaded = new List<LoaderChunk>();
		GameRoot.Loader.onChunckUnloaded += unloaded.Add;
		GameRoot.Loader.UnloadChunk(1);
		Assert.Equal(new[] { chunk }, unloaded);
		Assert.Empty(GameRoot.Loader.loadedChunks);
		Assert.Null(Find("World/Chunk"));
	}

	[Fact]
	public void TouchDragLooksAroundAndButtonsDriveTheCar() {
		World();
		// Dragging from screen centre (960, 540) to (1440, 270) moves 480 and −270 pixels, read as
		// 480/960 = 0.5 and −270/540 = −0.5, which turns the camera toward +x.
		Run("press Hud/Touch 960 540", "drag 1440 270");
		Assert.Equal(0.5f, VirtualInput.GetAxis(VirtualInput.Axis.LookHorizontal));
		Assert.Equal(-0.5f, VirtualInput.GetAxis(VirtualInput.Axis.LookVertical));
		Assert.True(Camera.main.transform.forward.x > 0.5f);
		// Releasing the touch drops the look axes back to 0 within 0.1 s.
		Run("release Hud/Touch", "wait 0.1");
		Assert.Equal(0, VirtualInput.GetAxis(VirtualInput.Axis.LookHorizontal));
		// Holding SteerLeft gives −1; one second at turnRate 90 and 30 m/s turns the car up to 90°
		// left and carries it beyond x = −5.
		Run("press Hud/SteerLeft", "press Hud/Accel");
		Assert.Equal(-1, VirtualInput.GetAxis(VirtualInput.Axis.Horizontal));
		Run("wait 1", "release Hud/SteerLeft", "release Hud/Accel");
		Assert.Equal(0, VirtualInput.GetAxis(VirtualInput.Axis.Horizontal));
		Assert.False(VirtualInput.GetButton(VirtualInput.Button.Accel));
		Assert.True(GameRoot.Player.position.x < -5);
		Vector3 stopped = GameRoot.Player.position;
		// Locked controls ignore Accel, so the position does not change.
		GameRoot.Game.LockControls();
		Run("press Hud/Accel", "wait 0.5", "release Hud/Accel");
		Assert.Equal(stopped, GameRoot.Player.position);
	}
}
