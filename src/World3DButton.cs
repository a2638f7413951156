using UnityEngine;

/// <summary>
/// A button in the world filled by the gaze: while it has focus its progress goes from 0 to 1 over
/// fillTime, then its action runs once; losing focus empties it. Both hooks do nothing here;
/// subclasses override them.
/// </summary>
public class World3DButton : BaseSightTrigger
{
    public float fillTime = 1f;

    private float _progress;

    protected override void OnUpdate()
    {
        if (Focus)
        {
            bool wasFull = _progress >= 1;
            _progress = Mathf.Min(1, _progress + Time.deltaTime / fillTime);
            Progress(_progress);
            if (!wasFull && _progress >= 1)
            {
                ButtonAction();
            }
        }
    }

    protected override void onSightExit()
    {
        _progress = 0;
        Progress(_progress);
    }

    public virtual void Progress(float progress)
    {
    }

    public virtual void ButtonAction()
    {
    }
}
