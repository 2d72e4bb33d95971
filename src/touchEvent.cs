/*
 * Turns a mouse or touch drag into a horizontal swipe: a press not over UI records the start
 * point, holding tracks the offset, and release sends "ArrowR" or "ArrowL" to the "GS" object when
 * the drag exceeds 50 pixels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class touchEvent : MonoBehaviour
{
	private float swipeDistance;
	private bool swipedHorizontal;
	private float swipeDistanceOk = 50;
	private Vector3 StartPosition = Vector3.zero;

	GameObject GS;

	private float _dx;
	private float _dy;

	void Start ()
	{
		GS = GameObject.Find ("GS");
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			// Presses over UI leave StartPosition at zero, so the drag branch skips them.
			if (!EventSystem.current.IsPointerOverGameObject ())
				StartPosition = Input.mousePosition;
		} else if (Input.GetMouseButton (0) && StartPosition != Vector3.zero) {
			// Start minus current: dragging left gives a positive _dx, which sends "ArrowR".
			_dx = StartPosition.x - Input.mousePosition.x;
			_dy = StartPosition.y - Input.mousePosition.y;
			swipeDistance = Mathf.Sqrt(Mathf.Pow (_dx, 2) + Mathf.Pow(_dy, 2));
			swipedHorizontal = Mathf.Abs (_dx) > Mathf.Abs (_dy);
		} else if (Input.GetMouseButtonUp (0)) {
			if (swipeDistance > swipeDistanceOk) {
				if (swipedHorizontal && _dx > 0) {
					GS.SendMessage("ArrowR");
				} else if (swipedHorizontal && _dx < 0) {
					GS.SendMessage("ArrowL");
				}
			}
			_dx=0;
			_dy=0;
			// Zero marks that no swipe is in progress.
			StartPosition = Vector3.zero;
		}
	}
}
