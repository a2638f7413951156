/*
 * Makes this object follow the camera's rotation: JoystickMode copies it, otherwise the object
 * turns toward it by at most speed degrees per second. Shoot pitches it by -power degrees about
 * its right axis when shootDrop is set. FastRotate points it along the camera's horizontal
 * forward.
 */
using UnityEngine;

public class SlowAimModeController : MonoBehaviour {

    public GameObject Camera;
    public float speed;
    public static SlowAimModeController instanceSlowAimModeController;
    public bool shootDrop;
    public bool JoystickMode;

    void Start () {
        instanceSlowAimModeController = this;
    }
	

	void Update () {
       
        float step = speed * Time.deltaTime;

        if (JoystickMode)
        {
            transform.rotation = Camera.transform.rotation;
        }
        else
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Camera.transform.rotation, step);
        }
	}

    public void Shoot(float power)
    {
        if (shootDrop) transform.RotateAround(transform.position, transform.right, -power);
    }

    public void FastRotate()
    {
        transform.forward = Vector3.ProjectOnPlane(Camera.transform.forward, Vector3.up);
    }


	
}
