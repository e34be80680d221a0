using UnityEngine;

/// <summary>
/// On the main camera: follows the player's car, turned around it by the look axes that TouchPanel
/// writes.
/// </summary>
public class CameraControl : MonoBehaviour {
	public CameraModes mode = CameraModes.Follow;
	/// <summary>
	/// Height above the look point, as a share of distance.
	/// </summary>
	public float height = 0.3f;
	public float distance = 6f;

	Vector3 lookOffset = new Vector3 (0, 0, 1);

	public void SwitchMode(CameraModes newMode) {
		mode = newMode;
	}

	/// <summary>
	/// The point looked at, in the car's own space.
	/// </summary>
	public void SetLookOffset(float x, float y, float z) {
		lookOffset = new Vector3 (x, y, z);
	}

	void LateUpdate() {
		if (!GameRoot.isInitalized || GameRoot.Player == null) { return; }

		Transform target = GameRoot.Player.transform;
		// Overhead looks steeply down; a full drag turns the camera half way round the car.
		float pitch = (mode == CameraModes.Overhead ? 70f : 15f) - VirtualInput.GetAxis (VirtualInput.Axis.LookVertical) * 45f;
		Quaternion turn = target.rotation * Quaternion.Euler (pitch, VirtualInput.GetAxis (VirtualInput.Axis.LookHorizontal) * 180f, 0);
		Vector3 lookPoint = target.position + target.rotation * lookOffset;

		transform.rotation = turn;
		transform.position = lookPoint - turn * Vector3.forward * distance + Vector3.up * height * distance;
	}

	public enum CameraModes {
		Follow,
		Overhead
	}
}
