using UnityEngine;

/// <summary>
/// A stage's condition to move on: started by the level, it raises onCondition when it ends.
/// </summary>
public class ConditionState : MonoBehaviour
{
    public event System.Action onCondition = delegate { };

    protected bool _open;

    public virtual void StartCondition()
    {
    }

    /// <summary>
    /// Tells whether the condition is already open.
    /// </summary>
    public bool OpenRequest()
    {
        return _open;
    }

    protected void EndCondition()
    {
        onCondition();
    }
}
