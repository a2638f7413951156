/*
 * Debug view for device motion. It turns on the gyroscope, then each frame either copies the
 * gyroscope's attitude to this object's rotation or stretches one scale axis to match that axis of
 * acceleration.
 */
using UnityEngine;

public class AccelerTestNum : MonoBehaviour {
	
	public bool setX;
	public bool setY;
	public bool setZ;
	public bool move;
	private float accur;
	
	// Use this for initialization
	void Start () 
	{
		accur = 0.1f;
		Input.gyro.enabled = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 dir = Input.acceleration;

		if(move)
		{
			transform.rotation = Input.gyro.attitude;
		}
		else
		{
			// When more than one flag is set, the later checks overwrite the scale, so setZ wins
			// over setY and setX.
			if(setX)
			{
				transform.localScale = new Vector3(dir.x,1,1);
			}
			
			if(setY)
			{
				transform.localScale = new Vector3(1,dir.y,1);
			}
			
			if(setZ)
			{
				transform.localScale = new Vector3(1,1,dir.z);
			}
		}
	}
}
