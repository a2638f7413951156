/*
 * A hit zone of an EnemyAI that counts hits on its own health and passes the final one to root.
 * Each hit costs one health whatever its damage, and while health remains it only knocks the
 * helmet off. A dieOnHit part kills root outright with 1000 damage and stops its rebirth;
 * otherwise the final hit forwards the damage. Hit ignores root's own weapon.
 */
using UnityEngine;

public class HitPart : DefaultObject
{

	public bool dieOnHit = false;
	public EnemyAI root;
	public GameObject helmet; 

	void Awake ()
	{
		var r = GetComponent<Rigidbody> ();
		if (r == null) {
			r = gameObject.AddComponent<Rigidbody> ();
			r.isKinematic = true;
			r.useGravity = false;
		}

	}

	public override void ReceiveDamage (float damage)
	{
		health-=1;

		if (dieOnHit) {
			health=0;
		}

		if (health > 0) {
			// A hit that leaves the part standing knocks its helmet off, once.
			if (helmet != null) {
				var rb = helmet.AddComponent<Rigidbody> ();
				rb.AddForce (-(PlayerHero.instance.transform.position - helmet.transform.position).normalized * 20);
				helmet.transform.parent =null;
				helmet = null;
			}
		}else if (dieOnHit) {

			root.canReborn = false;

			root.ReceiveDamage(1000);
		}else{
			root.ReceiveDamage (damage);
		}
	}

	protected override void HitGameObject (GameObject obj)
	{
		
	}

	public void Hit (GameObject obj)
	{
		if (root.weaponObject == obj)
			return;
		SimpleWeapon sw = obj.GetComponent<SimpleWeapon> ();
			if (sw != null) {
				ReceiveDamage (sw.Stats.Damage);
			} else {
				Debug.LogWarning ("Hit, but no originating weapon found!");
			}
	}
}
