using UnityEngine;

/// <summary>
/// On the car: hands VirtualInput's axes and buttons to the vehicle each frame, and nothing while
/// the controls are locked.
/// </summary>
public class VehicleInput : MonoBehaviour {
	VehicleParent vehicle;

	void Start() {
		vehicle = GetComponent<VehicleParent> ();
	}

	void Update() {
		if (!GameRoot.isInitalized || GameRoot.Game.controlsLocked) { return; }

		float vertical = VirtualInput.GetAxis (VirtualInput.Axis.Vertical);
		vehicle.accelInput = Mathf.Clamp01 (vertical + (VirtualInput.GetButton (VirtualInput.Button.Accel) ? 1 : 0));
		vehicle.brakeInput = Mathf.Clamp01 (-vertical + (VirtualInput.GetButton (VirtualInput.Button.Brake) ? 1 : 0));
		vehicle.steerInput = Mathf.Clamp (VirtualInput.GetAxis (VirtualInput.Axis.Horizontal)
			+ (VirtualInput.GetButton (VirtualInput.Button.SteerRight) ? 1 : 0)
			- (VirtualInput.GetButton (VirtualInput.Button.SteerLeft) ? 1 : 0), -1, 1);
		vehicle.ebrakeInput = VirtualInput.GetButton (VirtualInput.Button.Ebrake);
		vehicle.boostButton = VirtualInput.GetButton (VirtualInput.Button.Boost);
	}
}
