using UnityEngine;

/// <summary>
/// On the main camera: applies a quality setting's cull distances, fog and shadows.
/// </summary>
public class CameraCulling : MonoBehaviour {
	public int closeLayer = 8;
	public int middleLayer = 9;
	public int farLayer = 10;
	public float shadowDistance = 60f;

	public void UpdateQuality(QualityManager.QualitySetting settings) {
		Camera cam = GetComponent<Camera> ();
		float[] distances = new float[32];
		distances[closeLayer] = settings.closeDistance;
		distances[middleLayer] = settings.middleDistance;
		distances[farLayer] = settings.farDistance;
		cam.layerCullDistances = distances;
		cam.farClipPlane = settings.backgroundDistance;

		RenderSettings.fog = settings.showFog;
		QualitySettings.shadowDistance = settings.showShadows ? shadowDistance : 0;
	}
}
