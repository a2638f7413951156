/*
 * Briefly tints a material with ColorToChange when OnShoot is called, then restores the colour
 * read in Start after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class ShootLightTest : MonoBehaviour {
	public Material material; 
	 Color mainColor;
	public Color ColorToChange;
	bool busy = false;
	float waitTime = 0.1f;
	// Use this for initialization
	void Start () {
		mainColor = material.GetColor ("_Color");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator ChangematerialColor()
	{
		material.SetColor ("_Color", ColorToChange);
		yield return new WaitForSeconds (waitTime); 
		material.SetColor ("_Color", mainColor);
		busy = false;
	}
	public void OnShoot()
	{
		// busy stays set until the coroutine restores the colour, so shots during a flash do not
		// start another one.
		if (busy == false) {			
			StartCoroutine (ChangematerialColor ());
		}
		busy = true;
	}
}
