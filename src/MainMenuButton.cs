/*
 * A World3DButton that shows progress through its material's _Cutoff value. It puts the enter
 * material on its first child while progress is below 1, and its action loads LoadLevelName.
 */
using UnityEngine;

public class MainMenuButton : World3DButton {

	public Material idle;
	public Material enter;

	public string LoadLevelName;

	public override void Progress (float progress)
	{

		GetComponent<Renderer> ().material.SetFloat ("_Cutoff", progress);

		if (progress < 1) {
			transform.GetChild (0).GetComponent<Renderer> ().material = enter;
		} else {
			transform.GetChild (0).GetComponent<Renderer> ().material = idle;
		}
	}

	public override void ButtonAction ()
	{
		Application.LoadLevel (LoadLevelName);
	}
}
