/*
 * Turns firePower into a per-physics-step strength on Awake: 10 / 0.02 s gives 500.
 */
using UnityEngine;

public class PlayerFire : MonoBehaviour
{
    [HideInInspector]
    public float fireStrength = 500f;
    public float firePower = 10f;
    public Color nextColor = Color.red;

    void Awake()
    {
        fireStrength = firePower / Time.fixedDeltaTime;
    }

}
