/*
 * Turns this object with the mouse while mouse_on is set and Space is held, using yaw, pitch or
 * both as chosen by axes. Pressing T toggles game time between stopped and normal.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	
	public RotationAxes axes;
	
	public float sensitivityX = 15f;
	
	public float sensitivityY = 15f;
	
	public float minimumX = -360f;
	
	public float maximumX = 360f;
	
	public float minimumY = -60f;
	
	public float maximumY = 60f;
	
	/// <summary>
	/// Pitch is accumulated here instead of being read back from the transform, so it can be
	/// clamped between minimumY and maximumY.
	/// </summary>
	private float rotationY;
	
	public bool mouse_on = false;	
	
	private bool stop;
	
	
	
	
	private void Update()
	{
        if (mouse_on && Input.GetKey(KeyCode.Space))
		{
			if (this.axes == MouseLook.RotationAxes.MouseXAndY)
			{
				float angle = base.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * this.sensitivityX;
				// For example, sensitivityY 15 and a Mouse Y of 5 add 75, which the default range
				// clamps to 60.
				this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
				this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
				// Pitch is negated so a positive rotationY tilts the view up, and roll is forced
				// to 0.
				base.transform.localEulerAngles = new Vector3(-this.rotationY, angle, 0f);
			}
			else if (this.axes == MouseLook.RotationAxes.MouseX)
			{
				base.transform.Rotate(0f, Input.GetAxis("Mouse X") * this.sensitivityX, 0f);
			}
			else
			{
				this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
				this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
				base.transform.localEulerAngles = new Vector3(-this.rotationY, base.transform.localEulerAngles.y, 0f);
			}
		}
		else
		{
		}
		
		//For Testing Zeit Manipulation T = toggle
		if(Input.GetKeyDown(KeyCode.T))
		{ 
			// A timeScale of 0 freezes all time-scaled motion until T is pressed again.
			if(stop)
			{
				stop=false;
				Time.timeScale = 1f;
				
			}else
			{
				stop = true;
				Time.timeScale = 0f;
				
			}		
		}
	}
	
	private void Start()
	{
		
	    if (Application.platform == RuntimePlatform.Android) 
		{
			this.mouse_on = mouse_on;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone, mouse look is always off.
			this.mouse_on = false;
		}
		
			if (GetComponent<Rigidbody>())
			{
				GetComponent<Rigidbody>().freezeRotation = true;
			}
		}
	}
