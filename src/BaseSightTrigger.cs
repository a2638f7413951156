/*
 * Base for objects that react to being looked at. The Focus and TriggerDisabled setters call
 * virtual hooks that subclasses override, and Update forwards to OnUpdate. While the trigger is
 * disabled, only a false Focus is accepted.
 */
using UnityEngine;

public class BaseSightTrigger : MonoBehaviour
{
    private bool _focus = false;

    [SerializeField]
    private bool _triggerDisabled = false;

    void Start()
    {
        Init();
        // Self-assignment runs the setter, so the serialized flag fires onTriggerDisabled or
        // onTriggerEnabled once, after Init.
        TriggerDisabled = TriggerDisabled;
    }
    protected virtual void Init()
    {
        Collider col = GetComponent<Collider>();
        if (col == null)
        {
            Debug.LogWarning("No collider found on BaseSightTrigger!");
        }
    }

    void Update()
    {
        OnUpdate();
    }
    protected virtual void OnUpdate()
    {
    }

    public bool Focus
    {
        get { return _focus; }
        set
        {
            // Every accepted set calls a hook, even when the value does not change.
            if (!TriggerDisabled || !value)
            {
                _focus = value;
                if (_focus)
                    onSightEnter();
                else
                    onSightExit();
            }
        }
    }
    protected virtual void onSightEnter() { }
    protected virtual void onSightExit() { }

    public bool TriggerDisabled
    {
        get { return _triggerDisabled; }
        set
        {
            _triggerDisabled = value;

            if (_triggerDisabled)
            {
                // Focus is cleared before onTriggerDisabled, so subclasses get onSightExit first.
                if (Focus) Focus = false;

                onTriggerDisabled();
            }
            else
            {
                onTriggerEnabled();
            }
        }
    }

    protected virtual void onTriggerDisabled() { }
    protected virtual void onTriggerEnabled() { }
}
