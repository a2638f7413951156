/*
 * Slides the room sideways as the VR camera turns: each degree of yaw change moves it a third of a
 * unit along local x, clamped to plus or minus maxDist. Once the room is at that limit, the parent
 * rotates around the camera by the same angle instead.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
	public GameObject playerVision;
	private float angle;
	private float dist;
	private float maxDist;
	public static Room inst;

	private float rotateAboutY;

	// Use this for initialization
	void Start ()
	{
		inst = this;
		playerVision = GameObject.Find ("VR_Camera");
		angle = 0f;
		dist = 0f;
		maxDist = 9f;
		rotateAboutY = 0;
	}

	public void Clear ()
	{
		rotateAboutY = playerVision.transform.localEulerAngles.y;
		dist = 0;
		transform.localPosition = new Vector3 (dist, 0, 0);
		transform.parent.localEulerAngles = new Vector3 (0f, rotateAboutY - 180, 0f);
	}

	
	// Update is called once per frame
	void Update ()
	{
		float newAngle = playerVision.transform.localEulerAngles.y;
		// Wraps the yaw jump: going from 350 to 10 degrees turns 10 into 370, a delta of +20
		// instead of -340.
		if (Mathf.Abs (newAngle - rotateAboutY) > 180) {
			if (newAngle > rotateAboutY)
				newAngle -= 360;
			else
				newAngle += 360;
		}

		float deltaAngle = newAngle - rotateAboutY;

		float newDist = dist + deltaAngle / 3;
		rotateAboutY = playerVision.transform.localEulerAngles.y;
		if (Mathf.Abs (dist) < maxDist || (Mathf.Abs (dist) >= maxDist && Mathf.Abs (newDist) < maxDist)) {
			if (Mathf.Abs (newDist) > maxDist)
				newDist = Mathf.Sign (newDist) * maxDist;
			dist = newDist;
			transform.localPosition = new Vector3 (dist, 0, 0);
		} else {
			transform.parent.RotateAround (playerVision.transform.position, Vector3.up, deltaAngle);
		}
	}
}
