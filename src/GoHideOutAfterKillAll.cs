/*
 * Counts zombie deaths and loads the hideout once 28 have died. checkZombies scans objects tagged
 * Zombie one second after start and then every six seconds (a five-second pause plus the next
 * round's one-second wait). The list makes sure each SimpleAI subscribes to its death event only
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoHideOutAfterKillAll : MonoBehaviour {

	private ConditionState cs;

	public List<SimpleAI> allZombies ;

	private int allCount = 28 * 1 ;
	private int count;

	// Use this for initialization
	void Start () {
		allZombies = new List<SimpleAI> ();
		StartCoroutine(checkZombies());
	}

	IEnumerator checkZombies()
	{
		yield return new WaitForSeconds(1);

		var zombs = GameObject.FindGameObjectsWithTag("Zombie");


		foreach (var c in zombs) {

			SimpleAI ai = c.GetComponent<SimpleAI>();

			if(ai!=null && !allZombies.Contains(ai))
			{
				allZombies.Add(ai);

				ai.OnDeadEvent += zombieDead;
			}

		}

		yield return new WaitForSeconds(5);

		StartCoroutine(checkZombies());

	}

	void zombieDead(SimpleAI ai)
	{
		count++;
		Debug.Log(count);
		if(allCount<=count)
		{
			Loader.LoadHideout();

			ai.OnDeadEvent -= zombieDead;
		}
	}

	void OnDestroy ()
	{
	
	}
}
