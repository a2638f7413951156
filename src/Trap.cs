/*
 * Damaging object: touching the player hits them once, then it stops damaging and switches an open
 * bear-trap model to the closed one. At zero health it either closes the bear trap and disables
 * its collider, or defeats itself without animation.
 */
using UnityEngine;

/// <summary>
/// Объект наносящий урон.
/// </summary>
public class Trap : DefaultObject
{
	public GameObject bearTrapOpen;
	public GameObject bearTrapClosed;
	
	public bool canDamagePlayer = true;

	public override void ReceiveDamage (float damage)
	{
		health-=damage;
		
		if (health <= 0)
		{
			if(bearTrapOpen) {
				bearTrapOpen.SetActive(false);
				bearTrapClosed.SetActive(true);
				GetComponent<Collider>().enabled = false;
			} else {
				Defeat(false);
			}
		} 
		else if (animator != null)
		{
			Debug.Log("Hit!");
			animator.SetTrigger ("Hit");		
		}	

	}

	protected override void HitGameObject (GameObject obj)
	{
		if (obj.tag == "Player" && canDamagePlayer) {
			PlayerHero.instance.Hit (gameObject);
			canDamagePlayer = false;
			if (bearTrapOpen) {
				bearTrapOpen.SetActive(false);
				bearTrapClosed.SetActive(true);
			}
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		if(bearTrapOpen) {
			bearTrapClosed.SetActive(false);
		}
	}

}
