using System;
using UnityEngine;

/// <summary>
/// Money, paint, pickups and the global stats, the garage, and the car in play.
/// </summary>
public class ZeroCarExtension : GameplayExtension {
	const string statsPrefix = "Global";
	const string pickupPrefix = "Pickups_";

	public PickupGroup[] pickups;
	/// <summary>
	/// The template material of each paint type, indexed by PaintType.
	/// </summary>
	public Material[] paintMaterials;

	// Indexed by PaintType.
	static readonly int[] paintCosts = { 500, 1500, 4000 };

	public PlayerData.Stats globalStats { get; private set; }
	public int money { get; private set; }
	public string moneyFormatted { get { return money.ToString ("N0"); } }

	/// <summary>
	/// km/h from the car's Rigidbody.
	/// </summary>
	public string speedFormatted { get { return (GameRoot.Player.rigidbodyComp.velocity.magnitude * 3.6f).ToString ("N0"); } }
	public string distanceFormatted { get { return (globalStats.distanceTravelled / 1000f).ToString ("F1"); } }

	GarageUI garage;
	Vector3 lastPosition;

	public override void Initialize() {
		globalStats = new PlayerData.Stats ();
		globalStats.Load (statsPrefix);
		money = PlayerPrefsExt.GetInt (PlayerPrefsExt.PrefKeys.Money, 0);
		Array.ForEach (pickups, pickup => pickup.progress = PlayerPrefsExt.Get<int> (pickupPrefix + pickup.type, 0));
	}

	/// <summary>
	/// Puts the selected car at the first spawn point of the first loaded chunk, or at the origin.
	/// </summary>
	public override void StartGame() {
		GameObject car = (GameObject)Instantiate (GameRoot.Players.selectedPlayer.playerPrefab.gameObject);
		Player player = car.GetComponent<Player> ();
		LoaderChunk chunk = GameRoot.Loader.loadedChunks.Find (match => match != null);
		if (chunk != null) {
			player.RespawnAt (chunk.spawnPoints[0].transform);
		} else {
			player.RespawnAt (Vector3.zero, Quaternion.identity);
		}
		GameRoot.Players.SetPlayer (player);
		lastPosition = player.position;
	}

	void Update() {
		Player player = GameRoot.Player;
		if (GameRoot.Game.gameState != GameManager.GameplayStates.Started || player == null) { return; }

		float moved = (player.position - lastPosition).magnitude;
		lastPosition = player.position;
		globalStats.distanceTravelled += moved;
		GameRoot.Players.selectedPlayer.currentStats.distanceTravelled += moved;
	}

	public override void SaveAll() {
		PlayerPrefsExt.StartBatchEditing ();
		SaveMoney ();
		Array.ForEach (pickups, pickup => PlayerPrefsExt.Set (pickupPrefix + pickup.type, pickup.progress));
		Array.ForEach (GameRoot.Players.players, player => player.SaveData ());
		PlayerPrefsExt.EndBatchEditing ();
	}

	void SaveMoney() {
		PlayerPrefsExt.StartBatchEditing ();
		PlayerPrefsExt.SetInt (PlayerPrefsExt.PrefKeys.Money, money);
		globalStats.Save (statsPrefix);
		PlayerPrefsExt.EndBatchEditing ();
	}

	public void AddMoney(int amount) {
		money += amount;
		globalStats.cashEarned += amount;
	}

	/// <summary>
	/// Takes nothing when money is short. With save, money and stats are committed at once.
	/// </summary>
	public bool TryToBuy(int cost, bool save) {
		if (money < cost) {
			return false;
		}

		money -= cost;
		globalStats.cashSpent += cost;
		if (save) {
			SaveMoney ();
		}
		return true;
	}

	public int GetPaintCost(PlayerData.PaintType paintType) {
		return paintCosts[(int)paintType];
	}

	public Material GetPaintMaterial(PlayerData.Paint paint) {
		Material material = new Material (paintMaterials[(int)paint.type]);
		material.color = paint.color;
		material.SetColor ("_Color2", paint.color2);
		return material;
	}

	public bool BuyPaint(PlayerData.Paint paint) {
		if (!TryToBuy (GetPaintCost (paint.type), true)) {
			GameRoot.UI.ShowMessage (GameRoot.Local.GetText ("Menu.NoMoney"));
			return false;
		}

		GameRoot.Players.selectedPlayer.SetPaint (paint);
		return true;
	}

	/// <summary>
	/// What the garage's trigger calls: the car and the controls stay locked until ExitGarage.
	/// </summary>
	public void EnterGarage(GarageUI garage) {
		this.garage = garage;
		GameRoot.Game.LockControls (true);
		GameRoot.Player.Lock (true);
		garage.Init (GameRoot.Player);
	}

	public void ExitGarage() {
		garage.CleanUp ();
		Camera.main.GetComponent<CameraControl> ().SwitchMode (CameraControl.CameraModes.Follow);
		GameRoot.Game.LockControls (false);
		GameRoot.Player.Lock (false);
	}

	public PickupGroup GetPickupByType(PickupGroupType type) {
		return Array.Find (pickups, match => match.type == type);
	}

	/// <summary>
	/// What a packet's trigger calls as the car collects it.
	/// </summary>
	public void CollectPickup(PickupGroupType type) {
		GetPickupByType (type).progress++;
		globalStats.packetsFound++;
	}

	/// <summary>
	/// NULL comes first, so a car with no pickup rule holds it.
	/// </summary>
	public enum PickupGroupType {
		NULL,
		CityPackets,
		DesertPackets
	}

	[Serializable]
	public class PickupGroup {
		public PickupGroupType type;
		public int total;
		public int progress;
	}
}
