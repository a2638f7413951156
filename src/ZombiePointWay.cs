/*
 * A waypoint node listing possible next waypoints, with a weight and a follow-player flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombiePointWay : MonoBehaviour
{
	public List<ZombiePointWay> nexts = new List<ZombiePointWay>();

	public bool followPlayer = false;

	public float weight = 1.0f;


}
