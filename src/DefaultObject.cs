/*
 * Base for damageable scene objects: ReceiveDamage subtracts from health and routes to OnHit, or
 * to OnDefeat once health reaches zero. OnDefeat disables every collider and either plays the dead
 * animation with a three-second SelfDestruct or destroys the object at once. Collisions and
 * trigger entries both go to HitGameObject, which subclasses override.
 */
using UnityEngine;
/// <summary>
/// Объект под атакой.
/// </summary>
public class DefaultObject : MonoBehaviour
{
	public float maxHealth = 3;
	public float health = 3;
	public Animator animator;
	public bool usePhysics = false;

	public virtual void ReceiveDamage (float damage)
	{
		
		// Damage at or below zero health is ignored, so OnDefeat runs once through this path; the
		// physics push below still applies.
		if (health > 0) {
			health -= damage;
			if (health <= 0) {
				OnDefeat ();
			} else {
				OnHit ();
			}
		}

		if (usePhysics && GetComponent<Rigidbody>() != null) {
			GetComponent<Rigidbody>().AddForce(-(PlayerHero.instance.transform.position - transform.position).normalized*20);
		}

	}

	public virtual void Defeat (bool anim)
	{
		health = 0;
		OnDefeat (anim);
	}

	protected void DecollideAllChildren ()
	{
		Collider[] childColliders = transform.GetComponentsInChildren<Collider> ();
		foreach (Collider c in childColliders) {
			c.enabled = false;
		}
	}

	protected virtual void OnDefeat (bool anim = true)
	{
		Debug.Log ("onDefeat Default");
		GetComponent<Collider> ().enabled = false;
		DecollideAllChildren ();
		if (animator != null && anim) {
			animator.SetBool ("dead", true);
			transform.gameObject.AddComponent<SelfDestruct>().liveTime = 3;
		} else {
			Destroy (gameObject);
		}
	}

	protected virtual void OnHit ()
	{
		if (animator != null) {
			animator.SetTrigger ("Hit");
		}
	}

	protected virtual void Awake ()
	{
		// Health always starts at maxHealth, whatever health was set to.
		health = maxHealth;
		if (GetComponent<Collider> () != null) {
			GetComponent<Collider>().isTrigger = false;
		}
	}

	protected virtual void OnCollisionEnter (Collision collision)
	{
		HitGameObject (collision.gameObject);
	}

	protected virtual void HitGameObject (GameObject obj)
	{
		Debug.Log ("no action on hit");
	}
	
	protected virtual void OnTriggerEnter (Collider other)
	{
		HitGameObject (other.gameObject);
	}

}
