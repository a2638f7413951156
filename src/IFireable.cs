using UnityEngine;

/// <summary>
/// Something a weapon's shot can hit: the weapon that fired and the ray hit.
/// </summary>
public interface IFireable
{
    void OnFire(SimpleWeapon wpn, RaycastHit hit);
}
