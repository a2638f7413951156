using UnityEngine;
using System.Collections.Generic;

public class StarterScript : MonoBehaviour
{
	public List<GameObject> prefabsList;

	// Use this for initialization
	void Start ()
	{
		// Clones each prefab at its own stored position and rotation.
		foreach (GameObject go in prefabsList) {
			Instantiate (go, go.transform.position, go.transform.rotation);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
