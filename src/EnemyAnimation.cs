using UnityEngine;
using UnityEngine.AI;

public class EnemyAnimation : MonoBehaviour
{
	public NavMeshAgent nav;
	public Animator anim;
	public EnemyAI ai;
	private Vector3 lastFramePosition;
	float animCoef = 1.3f;

	// Use this for initialization
	void Start () {
		lastFramePosition = transform.position;
	}

	// Update is called once per frame
	void Update () {
		Vector3 currentFramePosition = transform.position;

		float distanceLastFrame = Vector3.Distance (lastFramePosition, currentFramePosition);

		lastFramePosition = currentFramePosition;

		// Speed is measured from actual movement per frame, not from the agent, so any kind of
		// motion drives the animation; a frame with no time passing (time scale 0) counts as still.
		float velocity = Time.deltaTime > 0 ? Mathf.Abs( distanceLastFrame) / Time.deltaTime : 0;

		// Playback rate follows the walk speed; at walkSpeed 1.3 the animator runs at normal
		// speed.
		anim.speed = ai.walkSpeed / animCoef;

		anim.SetFloat ("Speed",velocity);
	}

	public void Stop ()
	{
		nav.speed = 0;
	}

	public void Resume ()
	{
		ai.SetSpeed ();

	}
}
