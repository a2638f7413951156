using UnityEngine;

public class ObjectFireTrigger : ObjectTrigger, IFireable
{
	public int fireThrough = 1;
	public bool needSplates = true;

	/// <summary>
	/// The layer is forced at startup so weapon raycasts that filter on "Fireable" can hit this
	/// object.
	/// </summary>
	void Awake ()
	{
			gameObject.layer = LayerMask.NameToLayer ("Fireable");
	}

	/// <summary>
	/// Passes the weapon's object to listeners, not the object that was hit.
	/// </summary>
	public void OnFire (SimpleWeapon wpn, RaycastHit hit)
	{
		TriggerAction (wpn.gameObject);
	}

	/// <summary>
	/// An explosion's blast passes the exploding object itself.
	/// </summary>
	public void OnFire (GameObject obj)
	{
		TriggerAction (obj);
	}
}
