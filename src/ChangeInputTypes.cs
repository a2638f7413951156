/*
 * Switches between three input modes from on-screen buttons by toggling the child
 * SlowAimModeController and setting whether the MoveController follows the weapon direction. Start
 * finds both components among the children and applies mode 2, and the inp field records the
 * active mode so leaving mode 2 can undo it.
 */
using UnityEngine;

public class ChangeInputTypes : MonoBehaviour {

private int inp;
public SlowAimModeController slowAimMide;
public MoveController moveController;

	// Use this for initialization
	void Start () {
		slowAimMide = GetComponentInChildren<SlowAimModeController>();
		moveController = GetComponentInChildren<MoveController>();

		Input_2();

	}


	
	private void OnGUI() {
		if (GUI.Button(new Rect(10, 10, 150, 50), "Input_2")){
			Input_2();
		}
		if (GUI.Button(new Rect(Screen.width - 150, 10, 150, 50), "Input_3")){
			Input_3();
		}
		if (GUI.Button(new Rect(10, Screen.height - 50, 150, 50), "Input_4")){
			Input_4();
		}
	}
	
	/// <summary>
	/// Mode 2 is the only mode that enables slow aim, and Start applies it first.
	/// </summary>
	private void Input_2() {
		Debug.Log("input2");

		slowAimMide.enabled = true;
		moveController.goToWeaponDirrection = false;
		inp = 2;
	}
	private void Input_3() {

		Debug.Log("input3");

		// Slow aim is switched off and its rotation reset to identity only when leaving mode 2,
		// since only Input_2 enables it.
		if (inp == 2) {
		slowAimMide.enabled = false;
		slowAimMide.transform.rotation = Quaternion.Euler(0, 0, 0);
		}

		moveController.goToWeaponDirrection = false;
		inp = 3;
	}
	private void Input_4() {

		Debug.Log("input4");

		if (inp == 2) {
		slowAimMide.enabled = false;
		slowAimMide.transform.rotation = Quaternion.Euler(0, 0, 0);
		}

		// Mode 4 is the only mode in which movement follows the weapon direction.
		moveController.goToWeaponDirrection = true;
		inp = 4;
	}

}
