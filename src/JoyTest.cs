/*
 * Debug helper: pressing C deletes all PlayerPrefs, and the GUI shows the current Vertical1 and
 * Horizontal1 joystick axis values read through FibrumInput.
 */
using UnityEngine;

public class JoyTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.C)) {
			Debug.Log("Clearing Player Prefs");
			PlayerPrefs.DeleteAll();
		}
	}
	void OnGUI() {
		
		GUI.Label(new Rect(50, 50, 200, 50), 
		          "Vertical Axis:" + FibrumInput.GetJoystickAxis(FibrumInput.Axis.Vertical1).ToString());
		GUI.Label(new Rect(50, 100, 200, 50), 
		          "Horizontal Axis:" + FibrumInput.GetJoystickAxis(FibrumInput.Axis.Horizontal1).ToString());
		          
	}

}
