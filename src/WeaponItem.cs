/*
 * Subclasses BaseWeaponItem and adds no members; Weapon derives from it.
 */
using UnityEngine;

public class WeaponItem : BaseWeaponItem
{

}
