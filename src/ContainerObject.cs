/*
 * On defeat, spawns one random item above spaunPoint and pushes it along DropVector. With
 * probability getItemChance the item comes from itemsCanGet, otherwise from nothingItems. If the
 * chosen list is empty, nothing spawns.
 */
using UnityEngine;
using System.Collections.Generic;

// Объект который спавнит предмет к которому он привязан при своей смерти
public class ContainerObject : DefaultObject
{
	public Transform spaunPoint;
	public Vector3 DropVector;

	public List<GameObject> itemsCanGet;
	public List<GameObject> nothingItems;
	public float getItemChance = 0.5f;

	protected override void OnDefeat (bool anim = true)
	{
		if (animator != null && anim) {
			animator.SetBool ("IsAlive", false);
		}
		GameObject go = null;
		// With getItemChance 0.5, about half of defeats take the good list; an empty good list
		// falls through to nothingItems. The base OnDefeat is not called, so the container itself
		// stays.
		if (Random.value <= getItemChance && itemsCanGet.Count > 0) {
			int ind = Random.Range (0, itemsCanGet.Count);
			go = (GameObject)Instantiate (itemsCanGet [ind], spaunPoint.position + spaunPoint.up, new Quaternion ());
			Debug.Log ("Get good item!");
		} else if (nothingItems.Count > 0) {
			int ind = Random.Range (0, nothingItems.Count);
			go = (GameObject)Instantiate (nothingItems [ind], spaunPoint.position + spaunPoint.up, new Quaternion ());
			Debug.Log ("Bad good item!");
		}

		if (go != null) {
			go.GetComponent<Rigidbody> ().AddForce (DropVector*100);
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		if (spaunPoint == null) {
			spaunPoint = transform;
		}
	}
}
