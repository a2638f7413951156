using UnityEngine;

/// <summary>
/// Empty behaviour that also runs in edit mode.
/// </summary>
[ExecuteInEditMode]
public class LightHelper : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
