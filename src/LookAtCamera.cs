using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	private Transform obj;
	public bool backSide;
	public bool offIfClose;

	// Use this for initialization
	void Start ()
	{
		obj = GameObject.FindGameObjectWithTag ("MainCamera").transform;

		// Always true after Start whatever the inspector says; the flag is not read.
		offIfClose = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only objects within 100 units turn to the camera or have their renderers toggled.
		if (Vector3.Distance (obj.position, transform.position) < 100) {

			if (GetComponent<Renderer>().enabled) {

				if (!backSide) {
					transform.LookAt (obj.position);
				} else {
					// Looks at the point mirrored through this object, so the back face turns to
					// the camera.
					var pos = (transform.position - obj.position).normalized * Vector3.Distance (transform.position, obj.position) * 2 + obj.position;
					transform.LookAt (pos);
				}
			}

			// Renderers closer than 2 units are hidden so they do not fill the view.
			if (Vector3.Distance (obj.position, transform.position) < 2) {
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
