using Soomla.Store;

/// <summary>
/// The store's goods.
/// </summary>
public static class ZeroCarAssets {
	public static readonly PurchasableVirtualItem UNLIM_BOOST = new PurchasableVirtualItem ("unlim_boost");
}
