/*
 * Applies a weapon hit and then removes the weapon object: Hit ignores anything not tagged Zombie,
 * and DestroyIt spawns the optional effect, sends OnFire to whatever it affects and destroys this
 * object.
 */
using UnityEngine;

public class Explosion : BaseWeaponItem
{


    public GameObject effect;
    public void DestroyIt()
    {
        DestroyIt(null);
    }

    public void DestroyIt(GameObject target)
    {
        if (effect != null)
        {
            GameObject eff = (GameObject)Instantiate(effect);
            eff.transform.position = this.transform.position;
            // The effect is scaled evenly by hitRadius, so a radius of 3 gives a scale of (3, 3,
            // 3).
            eff.transform.localScale = new Vector3(hitRadius, hitRadius, hitRadius);
        }

        // With a radius, OnFire goes to every collider on fireMask inside the sphere, and target
        // gets it only if it is among them; with no radius, only target is told.
        if (hitRadius > 0)
        {
            Collider[] foundObjects = Physics.OverlapSphere(this.transform.position, hitRadius, fireMask);
            foreach (Collider col in foundObjects)
            {
                col.SendMessage("OnFire", this.gameObject, SendMessageOptions.DontRequireReceiver);
                if (col.attachedRigidbody != null)
                {
                    col.attachedRigidbody.AddExplosionForce(10000, this.transform.position, hitRadius);
                }
            }
        }
        else
            if (target != null)
            {
                target.SendMessage("OnFire", this.gameObject, SendMessageOptions.DontRequireReceiver);
            }
        Destroy(this.gameObject);
    }


    public void Hit(GameObject target)
    {
        if (target.tag != "Zombie")
            return;
        DestroyIt(target);
    }


}
