using UnityEngine;

/// <summary>
/// Only holds transform references; Start and Update are empty.
/// </summary>
public class WeaponControler : MonoBehaviour {
	public Transform horizontal;
	public Transform vertical;

	public Transform Marker;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
