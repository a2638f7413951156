using UnityEngine;

/// <summary>
/// Marker for an ammo line point; the label is for debugging.
/// </summary>
public class AmmoLinePoint : MonoBehaviour
{
    public TextMesh label;//use when debug
}
