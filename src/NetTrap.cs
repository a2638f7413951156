/*
 * A trap broken by shots: OnFire removes one health per shot. At zero, OnDefeat stops it harming
 * the player, can release it and Locker into physics, and hides stopWorkSound. It also stops every
 * emitter and plays fallDown half a second later. While canDamagePlayer holds, touching the player
 * kills them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Трап с возможностью сломать его только выстрелом ружья.
/// </summary>
public class NetTrap : Trap, IFireable
{

	public Rigidbody Locker;
	public AudioSource fallDown;
	public AudioSource stopWorkSound;

	public List<ParticleSystem> listEmitters;

	protected override void OnDefeat (bool anim)
	{
		Debug.LogWarning ("NetTrap OnDefeat");
		canDamagePlayer = false;
		if (usePhysics && GetComponent<Rigidbody>() != null) {
			if (Locker != null) {
				Locker.isKinematic = false;
				Locker.AddForce(Vector3.up*10);
			}
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().AddForce(-(PlayerHero.instance.transform.position - transform.position).normalized*40);
		}
		if (stopWorkSound != null) {
			stopWorkSound.gameObject.SetActive(false);
		}
		StartCoroutine(metalSound());

		foreach (ParticleSystem ps in listEmitters) {
			ps.Stop();
		}
	}

	private IEnumerator metalSound ()
	{
		yield return new WaitForSeconds(0.5f);
		if (fallDown != null) {
			fallDown.Play();
		}
	}

	protected override void HitGameObject (GameObject obj)
	{
		if (canDamagePlayer && obj.GetComponent<PlayerHero> () != null) {
			PlayerHero.instance.Died ();
		} else {
			Debug.Log (obj.tag);
		}
	}

	public void OnFireHack ()
	{
		// OnFire uses neither the weapon nor the hit, so a null weapon and an empty hit still
		// break the trap like a real shot.
		OnFire (null, new RaycastHit ());
	}

	public void OnFire (SimpleWeapon wpn, RaycastHit hit)
	{
		Debug.Log (health);
		if (health > 0) {
			health--;
			if (health <= 0) {
				OnDefeat (true);
			} else {
				OnHit ();
			}
		}
	}
}
