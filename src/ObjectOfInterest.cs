/*
 * Marks something that enemies may notice. Every interestTime seconds, Alert sends AlertFrom with
 * this component to every collider within alertRadius; colliders without a handler are skipped
 * silently. IsInterestingFor is true only when the enemy's interestList includes this type and the
 * enemy is not already in visitedList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectOfInterest : MonoBehaviour
{
	public enum Type
	{
		Visuial,
		Sound,
	}

	public Type type= Type.Visuial;

	public bool isStatic=true;
	public float interestCoef =1f;
	public float interestTime = 1f;

	public float alertRadius = 3f;

	public List<EnemyAI> visitedList = new List<EnemyAI>();

	private float interestingTimer;

	public bool IsInterestingFor(EnemyAI en)
	{
		return (en.interestList.Contains (type) && !visitedList.Contains (en));
	}

	// Use this for initialization
	void Start ()
	{
		interestingTimer = interestTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		interestingTimer -= Time.deltaTime;
		if (interestingTimer < 0) {
			Alert();

			interestingTimer = interestTime;
		}
	}

	public void Alert()
	{
		var overlaped = Physics.OverlapSphere (transform.position, alertRadius);

		foreach (var ob in overlaped) {
			ob.SendMessage("AlertFrom",this,SendMessageOptions.DontRequireReceiver);
		}
	}
}
