using UnityEngine;

/// <summary>
/// Both hooks do nothing here; subclasses override them.
/// </summary>
public class World3DButton : MonoBehaviour
{
    public virtual void Progress(float progress)
    {
    }

    public virtual void ButtonAction()
    {
    }
}
