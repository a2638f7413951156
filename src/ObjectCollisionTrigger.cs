/*
 * Fires its trigger actions for anything that collides with it or enters it.
 */
using UnityEngine;

public class ObjectCollisionTrigger : ObjectTrigger
{
	void OnCollisionEnter (Collision collision)
	{
		TriggerAction (collision.gameObject);
	}
	
	void OnTriggerEnter (Collider other)
	{
		TriggerAction (other.gameObject);
	}
}
