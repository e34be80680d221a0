/// <summary>
/// Reports the game's events to analytics.
/// </summary>
public class FlurryExtension : GameplayExtension {
	public void OnBoughtCar(string car) {
		Analytics.Flurry.LogEvent ("Bought car", "car", car);
	}
}
