/*
 * Drives the player's car; lazily cached Rigidbody, VehicleParent and Motor lookups back
 * respawning, locking and nitro. ChangePaint keeps its own copy of the paint, builds a material
 * from the ZeroCar extension and swaps it into every renderer slot named like the template
 * material. While enabled, it sets the boost burn rate to 0 when the unlimited-boost good is owned
 * or bought.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public Vector3 spawnOffset;
	public Material carPaintMaterial;
	public Renderer[] paintRenderers;
	public int lastCheckpointIdx;
	
	private Rigidbody rigidbodyRef;
	public Rigidbody rigidbodyComp
	{
		get
		{
			// The lookup repeats on each access while no component has been found.
			if (rigidbodyRef == null)
			{
				rigidbodyRef = GetComponent<Rigidbody>();
			}
			
			return rigidbodyRef;
		}
	}
	
	private VehicleParent vehicleRef;
	public VehicleParent vehicle
	{
		get
		{
			if (vehicleRef == null)
			{
				vehicleRef = GetComponent<VehicleParent>();
			}
			
			return vehicleRef;
		}
	}
	
	private Motor motorRef;
	public Motor motor
	{
		get
		{
			if (motorRef == null)
			{
				// Searched from the VehicleParent's object down through its children.
				motorRef = vehicle.GetComponentInChildren<Motor>();
			}
			
			return motorRef;
		}
	}
	
	public Vector3 position
	{
        get
        {
        	return transform.position;
        }
	}
	
	public static Vector3 lookDirection
	{
		get { return Camera.main.transform.forward; }
	}
	
	public static float GetTargetHeading(Vector3 targetPosition)
	{
		Transform camTransform = Camera.main.transform;
		
		// Cosine of the angle between the camera's forward direction and the direction to the
		// target: 1 straight ahead, 0 to the side, -1 behind.
		return Vector3.Dot(camTransform.forward, (targetPosition-camTransform.position).normalized);
	}

	public PlayerData.Paint carPaint { get; private set; }
	void Start()
	{
		// Runs only when ChangePaint was not called before Start.
		if (carPaint == null)
		{
			ChangePaint(GameRoot.Players.selectedPlayer.paint);
		}
	}

	public void ChangePaint(PlayerData.Paint newPaint)
	{
		if (carPaint == null)
		{
			carPaint = new PlayerData.Paint(newPaint);
		}
		else
		{
			carPaint.Copy(newPaint);
		}

		if (carPaintMaterial != null)
		{
			Material paintMaterial = GameRoot.Game.ZeroCar.GetPaintMaterial(carPaint);
			// Given the template's name so that the name match below finds this slot again on
			// later repaints.
			paintMaterial.name = carPaintMaterial.name;

			paintMaterial.SetTexture("_MainTex", carPaintMaterial.GetTexture("_MainTex"));
			paintMaterial.SetTexture("_BumpMap", carPaintMaterial.GetTexture("_BumpMap"));

			int i = 0;
			while (i < paintRenderers.Length)
			{
				Renderer paintRenderer = paintRenderers[i];
				// sharedMaterials returns a copy, so changes count only once assigned back.
				Material[] sharedMaterials = paintRenderer.sharedMaterials;
				int j = 0;
				while (j < sharedMaterials.Length)
				{
					if (sharedMaterials[j].name == carPaintMaterial.name)
						sharedMaterials[j] = paintMaterial;
					paintRenderer.sharedMaterials = sharedMaterials;
					++j;
				}
				++i;
			}
		}
	}

	public void RespawnAt(Transform point)
	{
		RespawnAt(point.position, point.rotation);
	}
	
	public void RespawnAt(Vector3 point, Quaternion lookRotation)
	{
		// The offset is added in world space and is not rotated by lookRotation.
		transform.position = point + spawnOffset;
		transform.rotation = lookRotation;
		FreezeRigidbody();

		//Make sure Stunt extension end properly
		StuntDetect stunt = gameObject.GetComponent<StuntDetect>();
		
		if (stunt != null)
			stunt.Reset();
	}

	public void FreezeRigidbody()
	{
		rigidbodyComp.velocity = Vector3.zero;
		rigidbodyComp.angularVelocity = Vector3.zero;
	}
	
	public void Lock(bool doLock=true, bool freezeRigidbody=true)
	{
		if (freezeRigidbody)
		{
			rigidbodyComp.velocity = Vector3.zero;
			rigidbodyComp.angularVelocity = Vector3.zero;
		}
		
		if (doLock)
		{
			vehicle.Lock(true);
		}
		else
		{
			vehicle.Lock(false);
		}
	}
	
	public float nitroValue
	{
		get { return motor.canBoost? motor.boost : 0; }
	}
	
	public void RechargeNitro(float amount)
	{
		// Kept in the range 0 to 1; example: 0.8 plus 0.5 gives 1.
		motor.boost = Mathf.Clamp01(motor.boost + amount);
	}
	
	void OnEnable()
	{
		if (GameRoot.isInitalized)
		{
			GameRoot.Store.onGoodPurchased += GameRoot_Store_onGoodPurchased;

			// Covers a purchase made before enabling; the purchase handler covers one made while
			// enabled.
			if (ZeroCarAssets.UNLIM_BOOST.GetBalance() > 0)
			{
				motor.boostBurnRate = 0;
			}
		}
	}

	void GameRoot_Store_onGoodPurchased(Soomla.Store.PurchasableVirtualItem good)
	{
		if (good == ZeroCarAssets.UNLIM_BOOST)
		{
			motor.boostBurnRate = 0;
		}
	}

	void OnDisable()
	{
		if (GameRoot.isInitalized)
		{
			GameRoot.Store.onGoodPurchased -= GameRoot_Store_onGoodPurchased;
		}
	}
}
