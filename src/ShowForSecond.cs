using UnityEngine;
using System.Collections;

public class ShowForSecond : MonoBehaviour {

	private bool startCor = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// startCor stops a second coroutine starting while one is still waiting.
		if (startCor) {
			StartCoroutine (Off ());
			
		}
	}
	
	
	/// <summary>
	/// Hides the object 1.4 seconds after it shows; disabling stops the coroutine, so startCor is
	/// reset by OnEnable-less paths only if it runs through.
	/// </summary>
	IEnumerator Off ()
	{
		startCor = false;
		yield return new WaitForSeconds (1.4f);
		gameObject.SetActive (false);
		startCor = true;
	}
}
