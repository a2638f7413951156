/*
 * Deals this item's damage to a zombie through its EnemyAI; an object without EnemyAI takes
 * nothing.
 */
using UnityEngine;

public class HeavyBox : BaseWeaponItem
{



    void Start()
    {

    }


    public void killZombie(GameObject zomb)
    {
        EnemyAI ai;
        ai = zomb.GetComponent<EnemyAI>();

        if (ai != null)
        {
            ai.ReceiveDamage(damage);
        }
    }
}
