using UnityEngine;

/// <summary>
/// Destroys its object liveTime seconds after start.
/// </summary>
public class SelfDestruct : MonoBehaviour
{
    public float liveTime;

    void Start()
    {
        Destroy(gameObject, liveTime);
    }
}
