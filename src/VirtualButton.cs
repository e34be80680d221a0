/*
 * Mirrors a pointer press into a virtual button flag, true while held and false on release, for
 * VirtualInput.GetButton to report.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VirtualButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	public VirtualInput.Button button;

	public void OnPointerDown(PointerEventData data) {
		VirtualInput.SetButton(button, true);
	}

	public void OnPointerUp(PointerEventData data) {
		VirtualInput.SetButton(button, false);
	}
}
