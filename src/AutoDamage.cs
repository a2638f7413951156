/*
 * Sends ReceiveDamage with the damage amount to this GameObject frequency times per second, then
 * removes only this component after duration seconds.
 */
using UnityEngine;

public class AutoDamage : MonoBehaviour
{   
	public float damage;
	public float duration;
	public float frequency;
	float _waitTime;
	float _waitTimer;
	float _duration;

	private void Awake() {
		_waitTime = 1.0f / frequency;
		_waitTimer = _waitTime;
		_duration = duration;
	}

	private void Update() {
		if ((_waitTimer -= Time.deltaTime) <= 0) {
			// Adding instead of resetting carries frame overshoot forward, so frequency 2 stays at
			// one hit every 0.5 s.
			_waitTimer += _waitTime;
			SendMessage("ReceiveDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
		if ((_duration -= Time.deltaTime) <= 0) {
			Destroy(this);
		}
	}
}
