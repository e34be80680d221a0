/*
 * Drives a virtual axis from a UI element: pressing sets the axis to value, and releasing sets it
 * back to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VirtualAxisButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	public VirtualInput.Axis axis;

	public float value = 1f;

	public void OnPointerDown(PointerEventData data) {
		VirtualInput.SetAxis(axis, value);
	}

	public void OnPointerUp(PointerEventData data) {
		VirtualInput.SetAxis(axis, 0f);
	}
}
