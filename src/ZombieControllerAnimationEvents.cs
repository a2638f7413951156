/*
 * Passes animation events on to optional callbacks: each public method calls its matching delegate
 * if one is set and otherwise does nothing.
 */
using UnityEngine;

public class ZombieControllerAnimationEvents : MonoBehaviour
{
    public System.Action onAttackComplete;
    public System.Action onHitComplete;
    public System.Action onEatOutro;

    public void OnMyAttackComplete()
    {
        if (onAttackComplete != null)
            onAttackComplete();
    }

    public void OnHitComplete()
    {
        if (onHitComplete != null)
            onHitComplete();
    }

    public void OnEatOutro()
    {
        if (onEatOutro != null)
            onEatOutro();
    }
}
