/*
 * Turns on the NavMeshObstacle when StopAllZombies receives an object tagged Player.
 */
using UnityEngine;

public class NetDoor : MonoBehaviour
{
	public UnityEngine.AI.NavMeshObstacle obst;

	public void StopAllZombies (GameObject obj)
	{
		if (obj.tag == "Player") {
			obst.enabled = true;
		}
	}
}
