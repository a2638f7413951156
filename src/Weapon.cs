/*
 * Subclasses WeaponItem and adds no members, so all behaviour comes from its base classes.
 */
using UnityEngine;

public class Weapon : WeaponItem
{


}
