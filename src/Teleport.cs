/*
 * Any damage moves the player to this object and then destroys the object.
 */
using UnityEngine;

public class Teleport : DefaultObject
{

	public override void ReceiveDamage (float damage)
	{
		PlayerHero.instance.transform.position = transform.position;
		Destroy (gameObject);
	}

}
