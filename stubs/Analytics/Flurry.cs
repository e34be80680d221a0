// Stands in for the Flurry analytics package: nothing is sent, the event is only logged.
namespace Analytics {
	public static class Flurry {
		public static void LogEvent(string eventName, string key, string value) {
			UnityEngine.Debug.Log("Analytics > " + eventName + ": " + key + "=" + value);
		}
	}
}
