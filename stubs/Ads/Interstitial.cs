// Stands in for the ad network's package: no ad is shown, the request is only logged.
namespace AdNetwork {
	public static class Interstitial {
		public static void Show() { UnityEngine.Debug.Log("Ads > interstitial shown"); }
	}
}
