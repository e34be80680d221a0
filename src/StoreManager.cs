/*
 * Listens to the store's purchase event only while enabled, unsubscribing on disable, and passes
 * each purchased item on to any onGoodPurchased listeners.
 */
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Relays the store's purchases to the game.
/// </summary>
public class StoreManager : MonoBehaviour {
	public delegate void GoodPurchasedDelegate(PurchasableVirtualItem good);
	public event GoodPurchasedDelegate onGoodPurchased;

	void OnEnable() {
		StoreEvents.OnItemPurchased += HandleItemPurchased;
	}

	void OnDisable() {
		StoreEvents.OnItemPurchased -= HandleItemPurchased;
	}

	void HandleItemPurchased(PurchasableVirtualItem good) {
		if (onGoodPurchased != null)
			onGoodPurchased (good);
	}
}
