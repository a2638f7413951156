using UnityEngine;

public class ZombiBrain : MonoBehaviour
{
	public float speed ;

	public bool walk ;

	private static Transform player = null;

	private float phase;
	// Use this for initialization
	void Start ()
	{

		phase = 1;
		walk = false;
		// Both bounds are 1, so speed always starts at 1.
		speed = Random.Range(1f,1f);

		if (player == null)
			player = GameObject.Find ("Dive FPS Player Game 1(Clone)").transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// phase acts as a one-shot flag: once the player is behind in z, speed is multiplied by 4.5
		// only once.
		if (phase == 1) {
			if (player.transform.position.z < transform.position.z) {
				phase = 2;
				speed *= 4.5f;
			}
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.transform == player) {
			Debug.LogWarning ("get pain");
		}

		if (other.gameObject.name.Contains ("AttackSingle")) {
			Destroy (other.gameObject);
		}
		if (other.gameObject.name.Contains ("AttackWave")) {
			Destroy (other.gameObject);
		}
	}
}
