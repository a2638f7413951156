/*
 * A ZombiePointWay that also holds a NetTrap reference, null by default.
 */
using UnityEngine;

public class ZombieNetPointWay : ZombiePointWay {

	public NetTrap netTrap = null;

	public ZombieNetPointWay ()
	{

	}
}
