/*
 * Spawns a wave of zombies once activated. GenerateZombieCorotine calls GenerateZombie at once and
 * then every ten seconds, restarting itself until count runs out. Each zombie comes from a random
 * prefab at a random start point, is parented under this object, and gets that start point as its
 * SimpleAI target. Report lowers deadZombie, which Activate sets to count minus one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieTriggerWave : TriggerDirSetup
{
	public Vector2 zombiMas;

	public List<Transform> StartPoints;

	public float deadZombie ;

	public List<GameObject> ZombiePrefab;

	public float count = 10f;

	public bool activateOnStart = false;

	public DirectionSetuper parentDirSetuper = null;

	private DirectionSetuper activator = null;

	public List<SimpleAI> zombieList = new List<SimpleAI>();

	public override void Activate (DirectionSetuper _activator)
	{
		activator = _activator;

		deadZombie = count - 1;
		
		StartCoroutine (GenerateZombieCorotine ());
	}

	protected virtual IEnumerator GenerateZombieCorotine ()
	{

		if (GenerateZombie ()) {
		

			yield return new WaitForSeconds (10);
	
			StartCoroutine (GenerateZombieCorotine ());
		}
	}
	protected virtual bool GenerateZombie ()
	{

		if (count <= 0)
			return false;

		count--;

		// Random.Range with ints excludes the upper bound, so the index stays within StartPoints.
		int rand = Random.Range (0, StartPoints.Count);
		
		GameObject zomb = (GameObject)GameObject.Instantiate (ZombiePrefab [Random.Range (0, ZombiePrefab.Count)], StartPoints [rand].position, new Quaternion ());

		Debug.Log (zomb);

		zomb.transform.parent = transform;

		SimpleAI ai = zomb.GetComponentInChildren<SimpleAI> ();

		zombieList.Add (ai);

		if (ai != null) {

			ai.Target = StartPoints [rand].transform;

		}

		return true;
	}

	public override void Report (SimpleAI zomb)
	{

		deadZombie--;

		Debug.Log ("dead zombie " + deadZombie);
	}

	void Start ()
	{
		if (parentDirSetuper == null) {
			parentDirSetuper = GetComponent<DirectionSetuper> ();
		}

		if (activateOnStart) {
			Activate (null);


		}
	}
}
