/*
 * A Trap subtype that adds no behaviour of its own.
 */
using UnityEngine;

public class ZombieBarrelTrap : Trap
{

}
