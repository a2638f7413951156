/*
 * Waits timeBorn seconds, spawns girlPrefab 1.9 units ahead of this object, has its EnemyAI (if
 * any) follow the player with offset (0, 2, 0), then destroys this spawner.
 */
using UnityEngine;
using System.Collections;

public class GirlBorn : MonoBehaviour
{
	public float timeBorn;
	public GameObject girlPrefab;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (Change ());
	}

	public IEnumerator Change ()
	{


		yield return new WaitForSeconds (timeBorn);
		GameObject inst = (GameObject)Instantiate (girlPrefab, transform.position + transform.forward * 1.9f, transform.rotation);
		EnemyAI script = inst.GetComponent<EnemyAI> ();
		if (script != null) {
			script.Follow (PlayerHero.instance.transform, new Vector3 (0, 2, 0));
		}


		Destroy (gameObject);
	}
		
	// Update is called once per frame
	void Update ()
	{
		


	}
}
