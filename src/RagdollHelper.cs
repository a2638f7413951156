using UnityEngine;

/// <summary>
/// Switches a body between its animation and physics: ragdolled hands the rigidbodies below it to
/// physics and stops the animator; back off, the animator takes over and plays animationName.
/// </summary>
public class RagdollHelper : MonoBehaviour
{
    public string animationName;

    private bool _ragdolled;

    public bool ragdolled
    {
        get
        {
            return _ragdolled;
        }
        set
        {
            _ragdolled = value;
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = !value;
            }
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.enabled = !value;
                if (!value)
                {
                    animator.Play(animationName);
                }
            }
        }
    }
}
