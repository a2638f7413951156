using UnityEngine;
using System.Collections;

public class ShowForSecond : MonoBehaviour {

	private bool startCor = true;
	// Use this for initialization
	void Start () {
	
	}

	// Deactivating the object stops a waiting Off, so each showing counts anew.
	void OnEnable () {
		startCor = true;
	}
	
	// Update is called once per frame
	void Update () {
		// startCor stops a second coroutine starting while one is still waiting.
		if (startCor) {
			StartCoroutine (Off ());
			
		}
	}
	
	
	/// <summary>
	/// Hides the object 1.4 seconds after it shows; disabling stops the coroutine, and OnEnable
	/// lets the next showing start it again.
	/// </summary>
	IEnumerator Off ()
	{
		startCor = false;
		yield return new WaitForSeconds (1.4f);
		gameObject.SetActive (false);
		startCor = true;
	}
}
