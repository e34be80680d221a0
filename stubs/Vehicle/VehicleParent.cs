// Stands in for the vehicle physics package (VehicleParent, Motor, StuntDetect): no real physics, the car
// is driven by setting its Rigidbody's velocity along its heading from the inputs it is handed.
using UnityEngine;

public class VehicleParent : MonoBehaviour {
	public float topSpeed = 30f;
	public float boostSpeed = 45f;
	/// <summary>Degrees a second at full steering.</summary>
	public float turnRate = 90f;

	public float accelInput;
	public float brakeInput;
	public float steerInput;
	public bool ebrakeInput;
	public bool boostButton;

	bool locked;

	public void Lock(bool doLock) { locked = doLock; }

	void Update() {
		Rigidbody body = GetComponent<Rigidbody>();
		if (locked) {
			body.velocity = Vector3.zero;
			return;
		}
		Motor motor = GetComponentInChildren<Motor>();
		bool boosting = boostButton && motor.canBoost && motor.boost > 0;
		if (boosting) {
			motor.boost = Mathf.Clamp01(motor.boost - motor.boostBurnRate * Time.deltaTime);
		}
		transform.rotation = transform.rotation * Quaternion.Euler(0, steerInput * turnRate * Time.deltaTime, 0);
		float throttle = ebrakeInput ? 0 : accelInput - brakeInput;
		body.velocity = transform.forward * throttle * (boosting ? boostSpeed : topSpeed);
	}
}

public class Motor : MonoBehaviour {
	/// <summary>0..1.</summary>
	public float boost = 1f;
	public bool canBoost = true;
	/// <summary>Boost burnt per second of boosting.</summary>
	public float boostBurnRate = 0.25f;
}

public class StuntDetect : MonoBehaviour {
	/// <summary>Seconds of the stunt being tracked; no physics here, so nothing starts one.</summary>
	public float stuntTime;
	public void Reset() { stuntTime = 0; }
}
