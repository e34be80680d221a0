// The engine's part that scenes would hold: the level builders and the car roster, set as a scene sets
// them. No game rule lives here.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds each level's objects in code and registers one builder per level index. Indices 4 and 5
/// are the worlds, matching GameRoot's firstWorldLevel and the levels the map's Location buttons
/// load.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Must run before the first level load, as Host.Boot does before loading level 0. Indices 2
	/// and 3 get no builder here.
	/// </summary>
	public static void Register() {
		Engine.RegisterLevel (0, Boot);
		Engine.RegisterLevel (1, Menu);
		// Both world indices build the same layout and differ only in the region word that
		// prefixes mission names, e.g. level 4 gives a mission named City Sprint.
		Engine.RegisterLevel (4, () => World ("City"));
		Engine.RegisterLevel (5, () => World ("Desert"));
	}

	/// <summary>
	/// Every manager goes on the one GameRoot object, because GameRoot's accessors find each with
	/// GetComponent on that instance. MissionManager and FlurryExtension are GameplayExtensions,
	/// and GameRoot hands these to GameManager in the order they sit here.
	/// </summary>
	static void Boot() {
		GameObject root = new GameObject ("GameRoot");
		root.AddComponent<GameRoot> ();
		root.AddComponent<GameManager> ().defaultSpawnPool = root.AddComponent<PathologicalGames.SpawnPool> ();
		root.AddComponent<PlayerManager> ().players = Cars ();
		root.AddComponent<LanguageManager> ();
		Loader loader = Fill (root.AddComponent<Loader> ());
		// Fill skips array fields. The first texture is for level 4 and the second for level 5,
		// since Loader's loading textures start at the first world level.
		loader.loadingTextures = new[] { new Texture2D { name = "CityLoading" }, new Texture2D { name = "DesertLoading" } };
		loader.defaultTexture = new Texture2D { name = "DefaultLoading" };
		root.AddComponent<QualityManager> ();
		root.AddComponent<SoundManager> ().sfxMixer = new AudioMixer ();
		UIManager ui = root.AddComponent<UIManager> ();
		// messagePanel and messageLabel are set before Fill (ui) below, so Fill leaves them alone.
		ui.messagePanel = Add<MenuPanel> (root.transform, "Message");
		ui.messageLabel = Add<Text> (ui.messagePanel.transform, "label");
		Add<Button> (ui.messagePanel.transform, "ok").onClick.AddListener (ui.messagePanel.Hide);
		ui.messagePanel.gameObject.SetActive (false);
		// Fill (ui) creates UIManager's still empty widget fields, rewardUI among them, and the
		// outer Fill then gives rewardUI its own children.
		ui.rewardUI = Fill (Fill (ui).rewardUI);
		// This replaces AdsManager's default of 180 seconds, and its Start copies the value into
		// the countdown.
		root.AddComponent<AdsManager> ().gameplayAdsInterval = 60f;
		root.AddComponent<StoreManager> ();
		ZeroCarExtension zeroCar = root.AddComponent<ZeroCarExtension> ();
		zeroCar.pickups = new[] {
			new ZeroCarExtension.PickupGroup { type = ZeroCarExtension.PickupGroupType.CityPackets, total = 3 },
			new ZeroCarExtension.PickupGroup { type = ZeroCarExtension.PickupGroupType.DesertPackets, total = 5 }
		};
		// One material per PaintType name, in the order Enum.GetNames gives, which is by
		// underlying value.
		zeroCar.paintMaterials = Enum.GetNames (typeof(PlayerData.PaintType)).Select (paintType => new Material (paintType)).ToArray ();
		root.AddComponent<MissionManager> ();
		root.AddComponent<FlurryExtension> ();

		// A child of GameRoot, so it outlives level loads with it.
		GameObject cam = Child (root.transform, "MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraControl> ();
		cam.AddComponent<CameraCulling> ();
	}

	/// <summary>
	/// All cars share the one CarPaint material, so recolouring it changes every car's body. Each
	/// unlockValue is read against its unlockType, e.g. Street2 needs 50000 of Distance.
	/// </summary>
	static PlayerData[] Cars() {
		Material paint = new Material ("CarPaint");
		return new[] {
			Car (PlayerData.PlayerType.Classic1, PlayerData.CarClass.Classic, PlayerData.UnlockType.None, 0, paint),
			Car (PlayerData.PlayerType.Classic2, PlayerData.CarClass.Classic, PlayerData.UnlockType.Cash, 2000, paint),
			Car (PlayerData.PlayerType.Street1, PlayerData.CarClass.Street, PlayerData.UnlockType.Cash, 0, paint),
			Car (PlayerData.PlayerType.Street2, PlayerData.CarClass.Street, PlayerData.UnlockType.Distance, 50000, paint),
			Car (PlayerData.PlayerType.Super1, PlayerData.CarClass.Super, PlayerData.UnlockType.Drift, 1000, paint),
			Car (PlayerData.PlayerType.Super2, PlayerData.CarClass.Super, PlayerData.UnlockType.Jump, 500, paint),
			Car (PlayerData.PlayerType.Suv1, PlayerData.CarClass.Suv, PlayerData.UnlockType.BestJump, 100, paint),
			Car (PlayerData.PlayerType.Suv2, PlayerData.CarClass.Suv, PlayerData.UnlockType.BestDrift, 200, paint),
			Car (PlayerData.PlayerType.Special1, PlayerData.CarClass.Special, PlayerData.UnlockType.None, 0, paint, ZeroCarExtension.PickupGroupType.CityPackets)
		};
	}

	static PlayerData Car(PlayerData.PlayerType type, PlayerData.CarClass carClass, PlayerData.UnlockType unlockType, int unlockValue, Material paint,
		ZeroCarExtension.PickupGroupType pickup = ZeroCarExtension.PickupGroupType.NULL) {
		// The object is named after the type, e.g. Classic1, which also gives labelLong
		// Car.Classic1. The default pickup NULL leaves the car without a pickup unlock.
		GameObject car = new GameObject (type.ToString ());
		Engine.MakePrefab (car);
		Player player = car.AddComponent<Player> ();
		car.AddComponent<Rigidbody> ();
		car.AddComponent<VehicleParent> ();
		car.AddComponent<Motor> ();
		car.AddComponent<StuntDetect> ();
		car.AddComponent<VehicleInput> ();
		// The body's first material is the shared paint and the second is glass. Player gets the
		// same paint and this renderer as its only paint renderer.
		Renderer body = Add<Renderer> (car.transform, "Body");
		body.sharedMaterials = new[] { paint, new Material ("Glass") };
		player.carPaintMaterial = paint;
		player.paintRenderers = new[] { body };
		player.spawnOffset = new Vector3 (0, 0.5f, 0);
		return new PlayerData { playerPrefab = player, labelLong = "Car." + type, carClass = carClass, playerType = type,
			unlockType = unlockType, unlockValue = unlockValue, unlockingPickup = pickup, paint = new PlayerData.Paint () };
	}

	/// <summary>
	/// Builds car selection, settings, stats and the two map buttons, which stay hidden until Play
	/// is clicked.
	/// </summary>
	static void Menu() {
		Transform menu = new GameObject ("Menu").transform;
		CarSelectionUI cars = Add<CarSelectionUI> (menu, "CarSelection");
		cars.carClassLabels = Enum.GetNames (typeof(PlayerData.CarClass)).Select (carClass => Child (cars.transform, carClass)).ToArray ();
		cars.unlockButton = Add<Button> (cars.transform, "unlockButton");
		cars.priceLabel = Add<Text> (cars.unlockButton.transform, "priceLabel");
		// Runs after the labels, unlock button and price label are set, so only the remaining
		// empty fields get children. playButton, used next, comes from here.
		Fill (cars);
		cars.playButton.onClick.AddListener (cars.OnStartGame);
		cars.unlockButton.onClick.AddListener (cars.OnBuyCar);
		Add<Button> (cars.transform, "next").onClick.AddListener (cars.OnNextCar);
		Add<Button> (cars.transform, "prev").onClick.AddListener (cars.OnPrevCar);
		Add<Button> (cars.transform, "debugUnlock").onClick.AddListener (cars.OnDebugUnlock);

		SettingsUI settings = Add<SettingsUI> (menu, "Settings");
		// Set before the language toggles are built from it, so toggle i stands for
		// languageCodes[i].
		settings.languageCodes = new[] { "en", "es" };
		settings.qualityToggles = Toggles (settings.transform, "quality", Enum.GetNames (typeof(QualityManager.QualityLevel)));
		settings.languageToggles = Toggles (settings.transform, "language", settings.languageCodes);
		Fill (settings);

		StatsUI stats = Fill (Add<StatsUI> (menu, "Stats"));
		Add<Button> (menu, "openStats").onClick.AddListener (stats.Show);
		Add<Button> (stats.transform, "close").onClick.AddListener (stats.Hide);
		stats.gameObject.SetActive (false);

		// The map: the locations show once Play has selected the car.
		GameObject[] locations = {
			Location (menu, "Location1", 4, 0, 0, PlayerPrefsExt.PrefKeys.Location1),
			Location (menu, "Location2", 5, 2, 3000, PlayerPrefsExt.PrefKeys.Location2)
		};
		// Added after OnStartGame on the same button, so it runs second: the selection hides and
		// the location buttons appear.
		cars.playButton.onClick.AddListener (() => {
			cars.gameObject.SetActive (false);
			Array.ForEach (locations, location => location.SetActive (true));
		});
	}

	static ToggleGroupExt Toggles(Transform parent, string name, string[] labels) {
		ToggleGroupExt group = Add<ToggleGroupExt> (parent, name);
		group.toggles = labels.Select (label => Add<Toggle> (group.transform, label)).ToArray ();
		return group;
	}

	/// <summary>
	/// Clicking loads the given level through GameRoot.Loader. For example, Location2 loads level 5
	/// and needs two missions and 3000 to unlock. The button is returned inactive.
	/// </summary>
	static GameObject Location(Transform parent, string name, int level, int missionsNeeded, int cost, PlayerPrefsExt.PrefKeys unlockItem) {
		LocationButton location = Fill (Add<LocationButton> (parent, name));
		location.totalMissionsNeeded = missionsNeeded;
		location.unlockCost = cost;
		location.unlockItem = unlockItem;
		location.gameObject.AddComponent<Button> ().onClick.AddListener (() => GameRoot.Loader.LoadLevel (level));
		return Hidden (location);
	}

	/// <summary>
	/// One chunk with id 1, one spawn point, a far distance of 150 and three missions.
	/// </summary>
	static void World(string region) {
		LoaderChunk chunk = Add<LoaderChunk> (new GameObject ("World").transform, "Chunk");
		chunk.chunkId = 1;
		chunk.spawnPoints = new[] { Child (chunk.transform, "Spawn") };
		chunk.overrideSettings = new QualityManager.QualitySetting { farDistance = 150 };
		chunk.missions = new IngameMission[] {
			Mission<TimeTrialMission> (chunk, "TimeTrial", region + " Sprint", true, 1000),
			Mission<RacingMission> (chunk, "Race", region + " Race", false, 1500),
			Mission<ParkourMission> (chunk, "Parkour", region + " Rooftops", true, 800)
		};

		Transform hud = new GameObject ("Hud").transform;
		MissionUI missions = Add<MissionUI> (hud, "Missions");
		// Only the free roam HUD stays active; the three mission HUDs start hidden.
		missions.freeRoamHud = Fill (Add<HudUI> (missions.transform, "FreeRoam")).gameObject;
		missions.timeTrialHud = Hidden (Fill (Add<TimeTrialMissionHud> (missions.transform, "TimeTrialHud")));
		missions.racingHud = Hidden (Fill (Add<RacingMissionHud> (missions.transform, "RacingHud")));
		missions.parkourMissionHud = Hidden (Fill (Add<ParkourMissionHud> (missions.transform, "ParkourHud")));
		missions.missionStartPanel = Child (missions.transform, "StartPanel");
		missions.missionName = Add<Text> (missions.missionStartPanel.transform, "missionName");
		missions.missionBest = Add<Text> (missions.missionStartPanel.transform, "missionBest");
		missions.startMissionButton = Add<Button> (missions.missionStartPanel.transform, "start");
		missions.startMissionButton.onClick.AddListener (missions.OnStartMission);
		missions.racingCounter = Add<RacingCounterUI> (missions.transform, "Counter");
		missions.racingCounter.audioClips = new[] { "Three", "Two", "One", "Go" }.Select (clip => new AudioClip { name = clip }).ToArray ();
		// At seconds 0 to 3, PlayClip passes indices 0 to 3, picking Three, Two, One and Go from
		// audioClips. OnCountingComplete fires with Go, and OnCounterComplete fires half a second
		// later.
		missions.racingCounter.gameObject.AddComponent<Animator> ().states["Counter"] = new[] {
			Event (0, "PlayClip", 0), Event (1, "PlayClip", 1), Event (2, "PlayClip", 2), Event (3, "PlayClip", 3),
			Event (3, "OnCountingComplete"), Event (3.5f, "OnCounterComplete")
		};
		Hidden (missions.racingCounter);

		PauseUI pause = Add<PauseUI> (hud, "Pause");
		pause.pauseGroup = Child (pause.transform, "PauseGroup");
		Add<Button> (pause.pauseGroup.transform, "resume").onClick.AddListener (() => GameRoot.Game.UnpauseGame ());
		pause.exitMissionButton = Add<Button> (pause.pauseGroup.transform, "exitMission").gameObject;
		// Exiting ends the mission as a failure, which pays no reward, then unpauses.
		pause.exitMissionButton.GetComponent<Button> ().onClick.AddListener (() => {
			GameRoot.Game.Missions.EndMission (false);
			GameRoot.Game.UnpauseGame ();
		});
		// The pause group and top panel start hidden. The HUD's PauseButton pauses, and the
		// group's resume button unpauses.
		pause.pauseGroup.SetActive (false);
		pause.topPanel = Add<MenuPanel> (pause.transform, "TopPanel");
		Hidden (pause.topPanel);
		Add<Button> (hud, "PauseButton").onClick.AddListener (() => GameRoot.Game.PauseGame ());

		GarageUI garage = Add<GarageUI> (hud, "Garage");
		garage.paintToggles = Enum.GetValues (typeof(PlayerData.PaintType)).Cast<PlayerData.PaintType> ().Select (paintType => {
			PaintToggleButton toggle = Add<PaintToggleButton> (garage.transform, paintType.ToString ());
			toggle.garageUIRef = garage;
			toggle.paintType = paintType;
			return toggle;
		}).ToArray ();
		// The garage's ToggleGroupExt gathers the Toggle on each paint button's object, in
		// PaintType order.
		garage.gameObject.AddComponent<ToggleGroupExt> ().toggles = garage.paintToggles.Select (toggle => toggle.GetComponent<Toggle> ()).ToArray ();
		// Fill gives the picker one Slider child per public Slider field: hue, saturation and
		// value.
		garage.picker = Fill (Add<ColorSliders> (garage.transform, "picker"));
		// Runs after paintToggles and picker are set, so Fill creates only the garage's remaining
		// empty fields.
		Fill (garage);
		Add<Button> (garage.transform, "buy").onClick.AddListener (garage.OnApplyColor);
		Add<Button> (garage.transform, "exit").onClick.AddListener (garage.OnExitGarage);
		Hidden (garage);

		Add<TouchPanel> (hud, "Touch");
		VirtualAxisButton steerLeft = Add<VirtualAxisButton> (hud, "SteerLeft");
		steerLeft.axis = VirtualInput.Axis.Horizontal;
		steerLeft.value = -1f;
		Add<VirtualAxisButton> (hud, "SteerRight").axis = VirtualInput.Axis.Horizontal;
		Add<VirtualButton> (hud, "Accel").button = VirtualInput.Button.Accel;
		Add<VirtualButton> (hud, "Brake").button = VirtualInput.Button.Brake;
		Add<VirtualButton> (hud, "Boost").button = VirtualInput.Button.Boost;
	}

	/// <summary>
	/// Each mission gets three children, Checkpoint1 to Checkpoint3, so reaching the third
	/// completes it. The reward is paid as money and XP on success, and missions without
	/// instantStart wait for DelayedStart.
	/// </summary>
	static T Mission<T>(LoaderChunk chunk, string name, string missionName, bool instantStart, int reward) where T : IngameMission {
		T mission = Add<T> (chunk.transform, name);
		mission.missionName = missionName;
		mission.instantStart = instantStart;
		mission.reward = reward;
		mission.checkpoints = Enumerable.Range (1, 3).Select (i => Child (mission.transform, "Checkpoint" + i)).ToArray ();
		return mission;
	}

	static AnimationEvent Event(float time, string functionName, int intParameter = 0) {
		return new AnimationEvent { time = time, functionName = functionName, intParameter = intParameter };
	}

	static GameObject Child(Transform parent, string name) {
		GameObject child = new GameObject (name);
		child.transform.parent = parent;
		return child;
	}

	static T Add<T>(Transform parent, string name) where T : Component {
		return Child (parent, name).AddComponent<T> ();
	}

	/// <summary>
	/// Deactivates the component's object and returns it, so the result can go straight into
	/// GameObject fields such as timeTrialHud.
	/// </summary>
	static GameObject Hidden(Component component) {
		component.gameObject.SetActive (false);
		return component.gameObject;
	}

	/// <summary>
	/// Fills the component's empty widget fields with children named after them; panels start hidden.
	/// </summary>
	static T Fill<T>(T component) where T : Component {
		foreach (FieldInfo field in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType;
			// Skips fields already set and fields that are neither GameObject nor a Component
			// type, so arrays, strings and numbers are left alone.
			if (field.GetValue (component) != null || type != typeof(GameObject) && !typeof(Component).IsAssignableFrom (type)) continue;
			GameObject child = Child (component.transform, field.Name);
			// A GameObject field gets the child, a Transform field gets its transform, and any
			// other component type is added to the child.
			field.SetValue (component, type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : (object)child.AddComponent (type));
			// MenuPanel fields, including subclasses, start inactive until shown.
			if (typeof(MenuPanel).IsAssignableFrom (type)) child.SetActive (false);
		}
		return component;
	}
}
