using UnityEngine;
using System.Collections.Generic;

public class MovingTunnels : MonoBehaviour {

	public List<GameObject> tunnels;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		foreach(GameObject go in tunnels){
			go.transform.position += new Vector3(0, 0, 10) * Time.deltaTime;
			// Tunnels drift +10 units/s along Z and wrap back 100 once past 70, giving a seamless
			// loop when spaced 100 apart.
			if(go.transform.position.z > 70){
				go.transform.position -= new Vector3(0, 0, 100);
			}
		}
	}
	
}
