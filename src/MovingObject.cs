/*
 * Moves an enemy over a NavMesh. A child NavMeshAgent plans and follows the path, while the child
 * holding the Animator trails behind it. That body turns toward the agent and feeds its ramped
 * speed into the animator's Speed parameter. The agent is held still whenever the body lags too
 * far behind, so the two stay together. Init must succeed before Update runs, and MoveTo sets the
 * target that is chased every frame. Arriving near the target raises OnDestinationReached, or
 * OnDeadLockReached when the path is incomplete.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class MovingObject : MonoBehaviour {

	public NavMeshAgent agent;

	private Animator _animator;		// The animator of a zombie - child

	private EnemyStats stats;		// The local zombie stats

	private NavMeshObstacle obstacle;

	private Transform target;

	private float _targetSpeed;

	private float _currentSpeed;

	public LayerMask onGroundLayers;

	public Vector3 offsetV = new Vector3(0, 0, 0);

	private float otherAgentRadius;
	protected bool _canMove = true;

	private bool positionSetDone;

	public event Action OnDestinationReached = delegate { };
	public event Action OnDeadLockReached = delegate { };
	public event Action<GameObject> OnDestinationReachedBy = delegate {};

	private void Awake() {
		// Stays off until Init finds every required component, so Update never runs on a
		// half-built object.
		enabled = false;
	}

	public bool CanMove {
		get { return _canMove; }
	}

	public float Speed {
		get { return _currentSpeed; }
	}

	public void setHightNormal() {
		// Moves the animated body to the agent's height while keeping its own x and z.
		_animator.transform.position = new Vector3(_animator.transform.position.x, agent.transform.position.y, _animator.transform.position.z);
	}

	public void Init(EnemyStats zombieStats) {
		agent = GetComponentInChildren <NavMeshAgent>();
		_animator = GetComponentInChildren <Animator>();
		obstacle = GetComponentInChildren <NavMeshObstacle>();
		// All four parts are required. Each missing one is logged, and the component stays
		// disabled.
		if (agent != null && _animator != null && zombieStats != null && obstacle != null) {
			stats = zombieStats;			
			enabled = true;
			// Aligns the animator height after 0.1 s.
			StartCoroutine (setPositionanimator ());
		} else {
			if (agent == null) {
				Debug.LogWarning ("Warning! No navMeshAggent In Enemy :" + gameObject.name);
			}
			if (_animator == null) {
				Debug.LogWarning ("Warning! No animator In Enemy :" + gameObject.name);
			}
			if (zombieStats == null) {
				Debug.LogWarning ("Warning! No stats In Enemy Move:" + gameObject.name);
			}
			if (obstacle == null) {
				Debug.LogWarning ("Warning! No navMeshObstacle In Enemy :" + gameObject.name);
			}
			enabled = false;
		}
	}

	private System.Collections.IEnumerator setPositionanimator() {
		yield return new WaitForSeconds (0.1f);
		setHightNormal ();
	}

	private void Update() {
		if (_canMove) {
			// Distances are measured in the ground plane, ignoring height.
			float distance = Vector3.Distance (new Vector3 (agent.transform.position.x, 0, agent.transform.position.z), 
												new Vector3 (_animator.transform.position.x, 0, _animator.transform.position.z));
			// With agent radius 0.5 and stats.Speed 2, for example, the agent keeps moving while
			// the body is less than 2.5 units behind.
			bool needRun = distance < agent.radius + stats.Speed;
			if (agent.hasPath == false) {
				_targetSpeed = 0;
				_currentSpeed = 0;

				if (!positionSetDone) {
					positionSetDone = true;
				}
			} else if (distance <= agent.radius + obstacle.radius + 0.1f) {
				// The body is within the agent radius plus the obstacle radius plus 0.1 (1.1 when
				// both radii are 0.5), so it slows to a quarter speed unless already stopped.
				if (_targetSpeed != 0) {
					_targetSpeed = 0.25f * stats.Speed;
				}
				// Arrival also counts the target's own agent radius, for example 1.2 + 0.5 = 1.7.
				// The events fire on every frame this holds.
				if (!agent.pathPending 
				    && agent.remainingDistance <= agent.radius + obstacle.radius + 0.1f + otherAgentRadius + 0.1f) {
					_targetSpeed = 0;
					// A partial or invalid path cannot reach the target and is reported as a
					// deadlock.
					if (agent.pathStatus == NavMeshPathStatus.PathComplete) {
						OnDestinationReached();
						OnDestinationReachedBy(this.gameObject);
					} else {
						OnDeadLockReached();
					}
				}
			} else if (needRun && agent.remainingDistance <= agent.radius + obstacle.radius + 0.2f) {
				// Half speed near the end of the path while the body is keeping up.
				_targetSpeed = 0.5f * stats.Speed;
			} else {
				_targetSpeed = stats.Speed;
			}
			Quaternion _turnaround;
			// With the animator on the agent there is no way to face, so it keeps its heading.
			if (agent.transform.position != _animator.transform.position) {
				_turnaround = Quaternion.LookRotation(agent.transform.position - _animator.transform.position);
				_animator.transform.rotation = Quaternion.Slerp(_animator.transform.rotation, _turnaround, stats.RotationSpeed * Time.deltaTime);
			}
			// Only yaw is kept, so the body stays upright while looking toward an agent at a
			// different height.
			_animator.transform.eulerAngles = new Vector3 (0, _animator.transform.eulerAngles.y, 0);
			// Ramps toward the target speed at 2 units per second and stops on it.
			_currentSpeed = Mathf.MoveTowards(_currentSpeed, _targetSpeed, 2 * Time.deltaTime);
			// The agent waits while the body lags beyond needRun's range, which lets the body
			// catch up.
			agent.speed = needRun ? stats.Speed : 0;
			if (target != null) {
				// Re-setting the destination every frame follows a target that moves.
				agent.SetDestination(target.position); 
			}
			_animator.SetFloat("Speed", _currentSpeed);
		} else {
			// When stopped, the agent halts and the animation goes idle, but the path is not
			// cleared.
			agent.speed = 0;
			_animator.SetFloat("Speed", 0);
		}
	}

	public void StopMove() {
		_canMove = false;
	}

	public void ResumeMove() {
		_canMove = true;
	}

	public void MoveTo(Transform _target) {
		// MoveTo always re-enables movement; a null target stops it instead.
		_canMove = true;
		if (_target != null) {
			NavMeshAgent otherAgent = _target.GetComponent <NavMeshAgent>();
			// A target with no NavMeshAgent adds no radius.
			otherAgentRadius = otherAgent != null ? otherAgent.radius : 0;
			target = _target;
			agent.SetDestination(_target.position);
		}else {
			StopMove ();
		}
	}
}
