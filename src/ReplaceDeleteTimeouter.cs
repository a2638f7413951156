using System.Collections;
using UnityEngine;

public class ReplaceDeleteTimeouter : MonoBehaviour
{
	public float Timeout = 5f;

	public GameObject ToggleOff = null;
	public GameObject ToggleOn = null;

	/// <summary>
	/// Both objects must be assigned; the swap happens at once and the holder is destroyed after
	/// Timeout.
	/// </summary>
	public void Change ()
	{
		ToggleOff.SetActive (false);
		ToggleOn.SetActive (true);
		StartCoroutine (Destruction ());
	}

	IEnumerator Destruction ()
	{
		yield return new WaitForSeconds (Timeout);
		Destroy (gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
