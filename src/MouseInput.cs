/*
 * Watches the left mouse button each frame and raises the static onMouseDown or onMouseUp once per
 * press and release.
 */
using UnityEngine;

public class MouseInput : MonoBehaviour {

	/// <summary>
	/// Empty default handlers let the events be raised with no subscribers.
	/// </summary>
	public static event System.Action onMouseDown = delegate {};
	public static event System.Action onMouseUp = delegate {};

	private bool isMousePressed;

	void Update(){
		if (Input.GetMouseButton (0) && !isMousePressed) {
			isMousePressed = true;
			onMouseDown();
		} 
		else if (!Input.GetMouseButton (0) && isMousePressed) {
			isMousePressed = false;
			onMouseUp();
		}
	}
}
