/*
 * A barrel that takes damage from objects carrying a BaseWeaponItem. On defeat it disables its
 * collider and shows fireObject, and after explosionTime seconds it hides the fire and swaps
 * defaultState for damagedState.
 */
using UnityEngine;
using System.Collections;

public class ExplosingBarrel : DefaultObject
{
	
	public GameObject defaultState;
	public GameObject damagedState;
	public GameObject fireObject;
	public float explosionTime = 3f;
	
	/// <summary>
	/// Damage comes from the BaseWeaponItem on the object; an Explosion is one.
	/// </summary>
	public void OnFireTrigger (GameObject obj)
	{
		Explosion e = obj.GetComponent<Explosion> ();
		BaseWeaponItem bwi = obj.GetComponent<BaseWeaponItem> ();
		if (e != null) {
			ReceiveDamage (bwi.damage);
		} else if (bwi != null) {
			ReceiveDamage (bwi.damage);
		}
	}
	
	protected override void OnDefeat (bool anim)
	{
		GetComponent<Collider>().enabled = false;
		fireObject.SetActive(true);
		// The base OnDefeat is not called, so the barrel object is never destroyed.
		StartCoroutine(Explosion());
		
	}
	
	private IEnumerator Explosion()
	{
		yield return new WaitForSeconds(explosionTime);
		defaultState.SetActive(false);
		fireObject.SetActive(false);
		damagedState.SetActive(true);
	}

}
