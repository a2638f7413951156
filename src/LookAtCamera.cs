/*
 * Turns this object toward the camera tagged MainCamera, or away from it with backSide, and hides
 * its renderers when the camera is very close. Beyond 100 units nothing is updated.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	private Transform cameraTransform;
	public bool backSide;
	public bool offIfClose;

	// Use this for initialization
	void Start ()
	{
		cameraTransform = GameObject.FindGameObjectWithTag ("MainCamera").transform;

		offIfClose = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Vector3.Distance (cameraTransform.position, transform.position) < 100) {

			if (GetComponent<Renderer>().enabled) {

				if (!backSide) {
					transform.LookAt (cameraTransform.position);
				} else {
					// Aims at the point twice as far from the camera along the camera-to-object
					// line, so the object faces straight away. With the camera at 0 and the object
					// at 5, the target is at 10.
					var pos = (transform.position - cameraTransform.position).normalized * Vector3.Distance (transform.position, cameraTransform.position) * 2 + cameraTransform.position;
					transform.LookAt (pos);
				}
			}

			// Inside 2 units every renderer, this one included, is switched off, and since LookAt
			// above needs this renderer enabled, turning also pauses until the camera backs off.
			if (Vector3.Distance (cameraTransform.position, transform.position) < 2) {
				var lst = GetComponentsInChildren<Renderer> ();
				foreach (var item in lst) {
					item.enabled = false;
				}
			} else {
				var lst = GetComponentsInChildren<Renderer> ();
				foreach (var item in lst) {
					item.enabled = true;
				}
			}
		}
	}
}
