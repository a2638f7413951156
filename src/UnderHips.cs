using UnityEngine;

/// <summary>
/// Keeps this object under the hips horizontally while holding its own height.
/// </summary>
public class UnderHips : MonoBehaviour {

    public GameObject Hips;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float cy = transform.position.y;
        Vector3 hp = Hips.transform.position;
        transform.position = new Vector3(hp.x, cy, hp.z); // hip attaching to the ground
	}
}
