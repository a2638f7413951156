/*
 * World button whose action and progress handlers only write log messages.
 */
using UnityEngine;

public class LevelSelectButton : World3DButton {
	// Overridable:

	public override void ButtonAction() {
		Debug.LogWarning ("ButtonAction!");
	}

	public override void Progress(float progress) {
		Debug.Log ("Progress: " + progress);
	}
}
