/*
 * Moves an enemy with a NavMeshAgent toward a Transform. It stays disabled until Init finds an
 * agent and an animator and receives stats. While moving, Update sets the destination again every
 * frame and turns the agent. It raises OnDestinationReached when a complete path ends within
 * reach, and OnDeadLockReached when the path ends and is not complete. StopMove, ResumeMove and
 * MoveTo switch the movement flag and the animator's Speed parameter and playback speed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class SimpleMove : MonoBehaviour
{
    public event System.Action OnDestinationReached = delegate {};
    public event System.Action OnDeadLockReached = delegate {};
    
    [NonSerialized]
    public NavMeshAgent agent;
    private Animator animator;
    private EnemyStats stats;
    private Transform target;
    public bool _canMove;
    
    private float speedCoef = 2;

    private float _currentSpeed;

    private float otherAgentRadius;
    
    public bool CanMove
    {
        get { return _canMove; }
    }

    public float Speed
    {
        get { return _currentSpeed; }
    }
    
    private void Awake()
    {
        // Update stays off until Init succeeds, so it never runs without an agent and stats.
        enabled = false;
    }

    public void Init(EnemyStats zombieStats)
    {
        agent = GetComponentInChildren<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();

        if (agent != null && animator != null && zombieStats != null)
        {
            stats = zombieStats;
            enabled = true;
            StartCoroutine(setPositionAnimator());
        }
        else
        {
            if (agent == null)
            {
                Debug.LogWarning("Warning! No navMeshAggent In Enemy :" + gameObject.name);
            }
            
            if (animator == null)
            {
                Debug.LogWarning("Warning! No animator In Enemy :" + gameObject.name);
            }

            if (zombieStats == null)
            {
                Debug.LogWarning("Warning! No stats In Enemy Move:" + gameObject.name);
            }
            enabled = false;
        }
    }

    /// <summary>
    /// After 0.1 s, puts the animator's transform at the agent's height.
    /// </summary>
    private IEnumerator setPositionAnimator()
    {
        yield return new WaitForSeconds(0.1f);
        animator.transform.position = new Vector3(animator.transform.position.x, agent.transform.position.y, animator.transform.position.z);
    }

    // Use this for initialization
    void Start () {
	
    }

    void Update()
    {
        if (_canMove)
        {
            float angle = Vector3.Angle(agent.transform.forward, agent.nextPosition - agent.transform.position);

            // When the facing is within 1 degree of the next path point, the agent turns 180
            // degrees per second, to the left when that point is more than 90 degrees from its
            // right side.
            if (angle < 1)
            {
                
                float turnAngle = 180 * Time.deltaTime;;
                    
                if (Vector3.Angle(agent.transform.right, agent.nextPosition - agent.transform.position) > 90)
                    {
                    turnAngle *= -1;
                    }
                agent.transform.Rotate(Vector3.up, turnAngle);
            }
            // The reach threshold is both radii plus 0.2; two agents of radius 0.5 count as
            // arrived at 1.2.
            if (agent.hasPath && !agent.pathPending && agent.remainingDistance <= agent.radius + otherAgentRadius + 0.2f)
            {
                if (agent.pathStatus == UnityEngine.AI.NavMeshPathStatus.PathComplete)
                {
                    // Arrival is reported only when the target is also within AttackDistance of
                    // the animator.
                    if (target != null && Vector3.Distance(target.transform.position, animator.transform.position) < stats.AttackDistance)
                        OnDestinationReached();    
                }
                else
                {
                    // A path that ends without being complete raises the deadlock event on every
                    // such frame.
                    OnDeadLockReached();
                }
            }
        
            if (target != null)
            {
                agent.SetDestination(target.position);
            }
        }
    }
    
    public void StopMove()
    {
        animator.SetFloat("Speed", 0);
        animator.speed = 1;
        _canMove = false;
    }

    public void ResumeMove()
    {
        animator.SetFloat("Speed", 0.4f);
        // speedCoef 2 plays the walk animation at double speed.
        animator.speed = speedCoef;
        _canMove = true;
    }
    
    public void MoveTo(Transform _target)
    {
        _canMove = true;
        if(_target != null)
        {
            NavMeshAgent otherAgent = _target.GetComponent<NavMeshAgent>();
            otherAgentRadius = otherAgent != null ? otherAgent.radius : 0;
            target = _target;
            animator.SetFloat("Speed", 0.4f);
            animator.speed = speedCoef;
            // Turning the agent off and on resets it before the new destination is set; any
            // exception is swallowed, which leaves the target and flags already set.
            try
            {
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(_target.position);
            } 
            catch (Exception) {}
        }
        else
        {
            StopMove();
        }
    }
}
