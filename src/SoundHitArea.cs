/*
 * Passes each Hit call to onHit subscribers with the given Transform.
 */
using System;
using UnityEngine;

public class SoundHitArea : MonoBehaviour {
    
    public event Action<Transform> onHit = delegate {};
    
    public void Hit(Transform tr)
    {
        
        onHit(tr);
    }
}
