/*
 * Drives a boss that walks a looping route of waypoints and stops at each one to spawn an enemy
 * that follows the player. Start sends the NavMeshAgent to the first point. Update notices arrival
 * within one unit, starts CBorn once (guarded by stopToborn) and keeps turning the boss toward the
 * player for the rest of the stop. CBorn freezes the agent, waits two seconds, triggers the spawn
 * animation and calls born, and waits ten more. It then heads for the next point and restores the
 * saved speeds. OnFireBoss counts life down per hit, and clearing live ends Update's work and cuts
 * CBorn short.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class FatBossController : MonoBehaviour
{

	public List<GameObject> points;

	public GameObject girlPrefab;

	public float life = 10;

	public float bornTime = 1;

	private float timer;

	public Animator _animator;

	public AudioSource roar;

	private bool live;

	private int pointIndex;
// Use this for initialization

	void Start ()
	{

		pointIndex = 0;

		goaling ();

		stopToborn = false;

		upNum = true;

		live = true;

	}

	private IEnumerator Roar ()
	{

		yield return new WaitForSeconds (4);

		if (roar != null) {
			roar.Play ();
		}
	}

	private Vector3 goal;

	public NavMeshAgent _agent;

	bool stopToborn;

	bool upNum;

	void goaling ()
	{
		_agent.SetDestination (points [pointIndex].transform.position);
		goal = points [pointIndex].transform.position;
	}

	void born ()
	{
		timer = Time.time;
		var inst = (GameObject)Instantiate (girlPrefab, transform.position, transform.rotation);
		EnemyAI script = inst.GetComponent<EnemyAI> ();
		if (script != null) {
			script.Follow (PlayerHero.instance.transform);
		}
	}

	IEnumerator CBorn ()
	{



		float savedSpeed = _agent.speed;
		_agent.speed = 0f;


		float savedAngularSpeed = _agent.angularSpeed;
		_agent.angularSpeed = 0f;

		rotationToPlayer=	Quaternion.LookRotation(PlayerHero.instance.transform.position - transform.position);

		yield return new WaitForSeconds (1f);


		yield return new WaitForSeconds (1f);

		if (!live)
			yield break;

		_animator.SetTrigger ("BornTime");

		born ();

		yield return new WaitForSeconds (10);

		if (!live)
			yield break;


		// After the last point the index wraps to 0, so with three points it runs 0, 1, 2, 0.
		pointIndex++;
		if (pointIndex == points.Count) {
			pointIndex = 0;
		}

		Debug.Log ("new num " + pointIndex);

		goaling ();

		stopToborn = false;


		_agent.speed = savedSpeed;
		_agent.angularSpeed = savedAngularSpeed;




	}

	Quaternion rotationToPlayer ;



	// Update is called once per frame
	void Update ()
	{
		if (!live)
			return;

		if (!stopToborn && Vector3.Distance (transform.position, goal) < 1f) {
			stopToborn = true;
			StartCoroutine (CBorn ());
		}

		if (stopToborn) {
			transform.rotation = Quaternion.Slerp (transform.rotation, rotationToPlayer, Time.deltaTime * 2f);

		}
	}

	public void OnFireBoss ()
	{
		life--;

		if (life == 0) {
			BossCondition.inst.KillBoss ();
			_animator.SetBool ("Dead", true);
			live = false;
		}
	}
}
