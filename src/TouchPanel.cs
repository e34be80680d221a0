/*
 * Acts as an invisible touch area that drives the look axes. A press records the start point. Each
 * frame while held, the offset from that point is divided by half the screen size and written to
 * VirtualInput. On release the axes drop to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent (typeof(CanvasRenderer))]
public class TouchPanel : Graphic, IPointerUpHandler, IPointerDownHandler {
    public VirtualInput.Axis horizontalAxis = VirtualInput.Axis.LookHorizontal;
    public VirtualInput.Axis verticalAxis = VirtualInput.Axis.LookVertical;

    private Vector2 touchPoint;
	private Vector2 touchDelta;
	bool isTouching = false;
    
	protected override void Awake ()
	{
		base.Awake ();

		touchDelta = Vector2.zero;
	}

	public override bool Raycast (Vector2 sp, Camera eventCamera)
	{
		// Accepts every raycast that reaches it, so presses anywhere it is hit are caught.
		return true;
	}

	protected override void OnPopulateMesh (VertexHelper vh)
	{
		// Clears the mesh so the panel draws nothing.
		vh.Clear ();
	}
	
	void Update() {
		if (isTouching) {
			Vector2 p = touchPoint;
			// The first touch is preferred, and the mouse position is used when there are no
			// touches.
			if (Input.touchCount > 0) {
				p = Input.touches[0].position;
			} else {
				p = Input.mousePosition;
			}

			touchDelta = p - touchPoint;
			// Half-screen scaling: on a 1920-wide screen, a 480 px drag right gives 480/960 = 0.5.
			// The divisor uses integer division.
			touchDelta.x = touchDelta.x / (Screen.width / 2);
			touchDelta.y = touchDelta.y / (Screen.height / 2);
		} else {
			touchDelta = Vector2.zero;
		}

        // Written every frame, so the axes return to zero as soon as the touch ends.
        VirtualInput.SetAxis(horizontalAxis, touchDelta.x);
        VirtualInput.SetAxis(verticalAxis, touchDelta.y);
	}

    public void OnPointerUp (PointerEventData eventData)
    {
		isTouching = false;
    }
    
    public void OnPointerDown (PointerEventData eventData)
    {
		isTouching = true;
		touchPoint = eventData.position;
    }
}
