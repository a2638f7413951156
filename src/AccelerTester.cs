/*
 * Nudges this object 2 units along the axis with the strongest device acceleration, then glides it
 * back to the origin at 1 unit per second. A nudge can only start while the object sits exactly at
 * the origin. The stop flag goes false on a nudge and true again on arrival, so the return path
 * runs only after a nudge.
 */
using UnityEngine;

public class AccelerTester : MonoBehaviour
{
	private bool stop;

	// Use this for initialization
	void Start () 
	{
		stop = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float MaxAccel = Mathf.Max(    Mathf.Max(Mathf.Abs(Input.acceleration.y),Mathf.Abs(Input.acceleration.x)),Mathf.Abs(Input.acceleration.z));
		// Axes are compared in floored hundredths. For example, acceleration (0.3, -0.8, 0.1)
		// gives 80 for both the max and Y, so the object moves to (0, -2, 0). Two axes that floor
		// to the same value both move it.
		int maxHundredths = Mathf.FloorToInt(MaxAccel*100);
		int X = Mathf.FloorToInt(Mathf.Abs(Input.acceleration.x)*100);
		int Y = Mathf.FloorToInt(Mathf.Abs(Input.acceleration.y)*100);
		int Z = Mathf.FloorToInt(Mathf.Abs(Input.acceleration.z)*100);
		if(transform.position == Vector3.zero)
		{
			// maxHundredths is an integer, so any reading of 0.01 or more passes.
			if(maxHundredths > 0.1f)
			{
				stop = false;
				if(maxHundredths == X)
				{
					transform.position += new Vector3(Input.acceleration.x * 10f,0,0).normalized*2;
				}
				
				if(maxHundredths == Y)
				{
					transform.position += new Vector3(0, Input.acceleration.y * 10f,0).normalized*2;
				}
				
				if(maxHundredths == Z)
				{
					transform.position += new Vector3(0,0, Input.acceleration.z * 10f).normalized*2;
				}
            }
		}
		else if(!stop)
		{
			transform.position += (Vector3.zero - transform.position).normalized * Time.deltaTime;
			// Within 0.2 of the origin it snaps exactly to zero, so the at-origin check above
			// matches again.
			if(Vector3.Distance(transform.position, Vector3.zero) < 0.2f)
			{
				stop = true;
				transform.position = Vector3.zero;
			}
        }
	}
}
