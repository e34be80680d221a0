/*
 * Belongs to an additively loaded scene chunk. On Start it registers with the Loader and pushes
 * its own culling distances to the main camera's CameraCulling, and while enabled it forwards
 * global quality changes to that component. When opened without a GameRoot instance, it loads
 * scene 0 instead.
 */
using UnityEngine;

public class LoaderChunk : MonoBehaviour
{
	public int chunkId;

	public GameObject[] spawnPoints;

	/// <summary>
	/// Any distance left at 0 here falls back to the global value.
	/// </summary>
	public QualityManager.QualitySetting overrideSettings;
	public bool useOC			= true;
	public bool doOverride		= true;
	public float minimapCameraHeight	= 50f;
	public Color sunLightColor	= Color.white;
	public Color skyColor		= Color.white;
	public Color equatorColor	= Color.grey;
	public Color groundColor	= Color.black;

	public Texture mapTexture;
	public RectTransform worldSpace;
	public IngameMission[] missions;

	void OnEnable()
	{
		// No subscription happens if GameRoot is not initialized at enable time.
		if (GameRoot.isInitalized)
		{
			GameRoot.Quality.onQualityAdjusted += GameRoot_Quality_onQualityAdjusted;
		}
	}

	/// <summary>
	/// Forwards the global settings as given, without this chunk's overrides.
	/// </summary>
	void GameRoot_Quality_onQualityAdjusted(QualityManager.QualitySetting settings)
	{
		Camera cam = Camera.main;
		CameraCulling culling = cam.GetComponent<CameraCulling>();

		culling.UpdateQuality(settings);
	}

	void OnDisable()
	{
		if (GameRoot.isInitalized)
		{
			GameRoot.Quality.onQualityAdjusted -= GameRoot_Quality_onQualityAdjusted;
		}
	}

	void Start()
	{
		//Fix for starting from an additive scene
		if (GameRoot.instance == null)
		{
			Application.LoadLevel(0);
			return;
		}

		GameRoot.Loader.ProcessNewChunk(this);

		Camera cam = Camera.main;
		if (cam != null)
		{
			CameraCulling culling = cam.GetComponent<CameraCulling>();
			if (culling != null)
			{
				QualityManager.QualitySetting  originalSettings = GameRoot.Quality.currentQualitySettings;
				// Example: an override closeDistance of 120 with doOverride gives 120, while 0
				// gives the global value; with doOverride false every distance is global. Fog and
				// shadows always stay global.
				QualityManager.QualitySetting  newSettings = new QualityManager.QualitySetting
				{
					closeDistance		= overrideSettings.closeDistance != 0 && doOverride? overrideSettings.closeDistance : originalSettings.closeDistance, 
					middleDistance		= overrideSettings.middleDistance != 0 && doOverride? overrideSettings.middleDistance : originalSettings.middleDistance, 
					farDistance			= overrideSettings.farDistance != 0 && doOverride? overrideSettings.farDistance : originalSettings.farDistance,
					backgroundDistance	= overrideSettings.backgroundDistance != 0 && doOverride? overrideSettings.backgroundDistance : originalSettings.backgroundDistance,
					showFog				= originalSettings.showFog,
					showShadows			= originalSettings.showShadows
				};

				culling.UpdateQuality(newSettings);
			}
		}
	}
}
