/*
 * Forwards the button's action to whatever delegate is assigned to onButtonAction.
 */
using UnityEngine;
using System;

public class InGameButton : GameMenuButton {

	public Action onButtonAction;
	// Overridable:

	public override void ButtonAction() {
		onButtonAction ();
	}
}
