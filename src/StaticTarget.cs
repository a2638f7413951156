/*
 * A waypoint: an enemy reaching it is redirected to newTarget.
 */
using UnityEngine;

public class StaticTarget : MonoBehaviour {

	public Transform newTarget;

    public void Riched(SimpleAI ai)
    {
        if (ai != null)
        {
            ai.ChangeTarget(transform, newTarget);    
        }
    }
}
