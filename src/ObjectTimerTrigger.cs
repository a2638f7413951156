/*
 * Fires its trigger actions every triggerTime seconds and passes its own GameObject. When
 * destroyTime is positive, it removes this component after that many seconds.
 */
using UnityEngine;
using System.Collections;

public class ObjectTimerTrigger : ObjectTrigger
{
	public float triggerTime = 1;
	public float destroyTime = 0;

	private float _triggerTimer;

	void Awake ()
	{
		_triggerTimer = triggerTime;
		if (destroyTime > 0) {
			StartCoroutine (AutoDestroy ());
		}
	}

	private IEnumerator AutoDestroy ()
	{
		yield return new WaitForSeconds (destroyTime);
		Destroy (this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ((_triggerTimer -= Time.deltaTime) <= 0) {
			_triggerTimer = triggerTime;
			TriggerAction (gameObject);
		}
	}
}
