// Stands in for the Soomla store package (Soomla.Store). Billing is not rebuilt: the store answers unpaid,
// every balance 0, and only a test's own call to StoreEvents.RecordPurchase records a purchase.
using System.Collections.Generic;

namespace Soomla.Store {
	public class PurchasableVirtualItem {
		public string ItemId;
		public PurchasableVirtualItem(string itemId) { ItemId = itemId; }
		public int GetBalance() { int balance; return StoreEvents.balances.TryGetValue(ItemId, out balance) ? balance : 0; }
	}

	public static class StoreEvents {
		public delegate void ItemPurchased(PurchasableVirtualItem item);
		public static event ItemPurchased OnItemPurchased;
		internal static Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>For tests only: records a purchase of the item and raises OnItemPurchased.</summary>
		public static void RecordPurchase(PurchasableVirtualItem item) {
			balances[item.ItemId] = item.GetBalance() + 1;
			if (OnItemPurchased != null) OnItemPurchased(item);
		}

		/// <summary>For tests only: every balance back to 0.</summary>
		public static void Clear() { balances.Clear(); }
	}
}
