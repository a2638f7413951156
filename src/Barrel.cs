/*
 * Runs a fire hazard that the player starts through OnFireTrigger: the particles and view trigger
 * stay on for fireTime seconds, then Update turns them off and counts down reloadTime. When useBar
 * is set, the bar drains while the fire burns and refills while it reloads.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
	public ParticleSystem fire;
	public ObjectViewTrigger viewTrigger;
	public HealthBar bar;
	public float fireTime = 5;
	public float reloadTime = 5;
	public bool useBar = true;

	private float _fireTimer;
	private float _reloadTimer;

	void Awake ()
	{
		fire.Stop ();
		viewTrigger.enabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (fire.isPlaying) {
			if (_fireTimer > 0) {
				_fireTimer -= Time.deltaTime;
				if (useBar) {
					bar.SetHealthCoefValue (_fireTimer / fireTime);
				}
			} else {
				fire.Stop ();
				viewTrigger.enabled = false;
				_reloadTimer = reloadTime;
				if (useBar) {
					bar.SetHealthCoefValue (0.000001f);
				}
			}
		} else {
			if (_reloadTimer > 0) {
				_reloadTimer -= Time.deltaTime;
				if (useBar) {
					bar.SetHealthCoefValue ((reloadTime - _reloadTimer) / reloadTime);
				}
			}
		}
	}

	public void OnFireTrigger (GameObject obj)
	{
		if (obj.tag == "Player") {
			// A touch while the fire burns or reloads is ignored, because both timers must have
			// run out.
			if (_reloadTimer <= 0 && _fireTimer <= 0) {
				viewTrigger.enabled = true;
				fire.Play ();
				_fireTimer = fireTime;
			}
		}

	}
}
