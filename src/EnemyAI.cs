using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An enemy that walks after its target, takes damage through its hit parts and falls at no
/// health; it gets up again with full health unless a fatal part cleared canReborn.
/// </summary>
public class EnemyAI : MonoBehaviour
{
	public float walkSpeed = 1.3f;
	public bool canReborn = true;
	public float rebornTime = 3f;
	public GameObject weaponObject;
	public List<ObjectOfInterest.Type> interestList = new List<ObjectOfInterest.Type> ();

	private NavMeshAgent _agent;
	private Animator _animator;
	private Transform _target;
	private Vector3 _offset;
	private float _health;

	public bool IsDead { get; private set; }

	void Awake ()
	{
		_agent = GetComponent<NavMeshAgent> ();
		_animator = GetComponentInChildren<Animator> ();
		_health = GameConfig.DefaultZombieStats.MaxHealth;
	}

	void Start ()
	{
		SetSpeed ();
	}

	void Update ()
	{
		if (!IsDead && _target != null) {
			_agent.SetDestination (_target.position + _offset);
		}
	}

	public void SetSpeed ()
	{
		_agent.speed = walkSpeed;
	}

	public void Follow (Transform target)
	{
		Follow (target, Vector3.zero);
	}

	public void Follow (Transform target, Vector3 offset)
	{
		_target = target;
		_offset = offset;
	}

	public void ReceiveDamage (float damage)
	{
		if (IsDead) {
			return;
		}
		_health -= damage;
		if (_health <= 0) {
			StartCoroutine (Fall ());
		}
	}

	/// <summary>
	/// Lies still for rebornTime, then stands up with full health, unless it can't come back.
	/// </summary>
	private IEnumerator Fall ()
	{
		IsDead = true;
		_agent.speed = 0;
		if (_animator != null) {
			_animator.SetBool ("Dead", true);
		}
		if (!canReborn) {
			yield break;
		}
		yield return new WaitForSeconds (rebornTime);
		_health = GameConfig.DefaultZombieStats.MaxHealth;
		IsDead = false;
		if (_animator != null) {
			_animator.SetBool ("Dead", false);
		}
		SetSpeed ();
	}

	/// <summary>
	/// Sent by an ObjectOfInterest nearby: goes to it once, when it is of a kind this enemy cares for.
	/// </summary>
	public void AlertFrom (ObjectOfInterest obj)
	{
		if (obj.IsInterestingFor (this)) {
			obj.visitedList.Add (this);
			Follow (obj.transform);
		}
	}
}
