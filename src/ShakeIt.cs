/*
 * Shakes the object around its start position. Shake is ignored while a shake runs; otherwise it
 * stores the direction and duration. Update offsets the local position by dir times a sine of the
 * remaining fraction, damped from 1.125 toward 0.125, and then restores the start position.
 */
using UnityEngine;

public class ShakeIt : MonoBehaviour
{
	public static ShakeIt inst;
	Vector3 startPos;
	bool work;
	Vector3 dir;
	float koff;

	float allTime, lostTime;

	// Use this for initialization
	void Start ()
	{
		inst = this;
		work = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (work) {
			lostTime -= Time.deltaTime;
			koff = lostTime / allTime + 0.125f;
			if (lostTime < 0) {
				work = false;
				transform.localPosition = startPos;
			} else {
				transform.localPosition = startPos + Mathf.Sin (lostTime / allTime * 2.5f * Mathf.PI) * dir * koff;
			}
		}
	}

	public void Shake (Vector3 _dir, float time)
	{
		if (!work) {
			work = true;
			startPos = transform.localPosition;
			lostTime = time;
			allTime = time;
			dir = _dir;
		}
	}
}
