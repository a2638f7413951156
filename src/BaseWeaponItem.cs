using UnityEngine;

/// <summary>
/// An item that deals damage: its damage, the radius it reaches and the layers it hits.
/// </summary>
public class BaseWeaponItem : MonoBehaviour
{
    public float damage;
    public float hitRadius;
    public LayerMask fireMask;
}
