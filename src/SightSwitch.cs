/*
 * A sight trigger that becomes active when its Animator, while focused, reaches a state tagged
 * Active. Active and Focus are mirrored into the Animator's bool parameters of the same names, and
 * activation and deactivation call virtual hooks and then raise public events.
 */
using System;
using UnityEngine;

public class SightSwitch : BaseSightTrigger
{
    /// <summary>
    /// Both events start with an empty handler, so they can be raised without a null check.
    /// </summary>
    public event Action onActivatedEvent = () => { };
    public event Action onDeactivatedEvent = () => { };

    private bool _active = false;
    
    public Animator TargetAnimator;

    private bool resetInProgress;

    public bool Active
    {
        get { return _active; }
        set {
            // Marks a reset when going from active to inactive, so OnUpdate will not reactivate
            // while the Animator still sits in the Active-tagged state.
            if (_active && !value) {
                resetInProgress = true;
            }
            _active = value;
            if (TargetAnimator != null)
                TargetAnimator.SetBool("Active", value);

            // Hooks and events run on every assignment, even when the value does not change.
            if (_active)
            {
                onActivated();
                onActivatedEvent();
            }
            else
            {
                onDeactivated();
                onDeactivatedEvent();
            }
        }
    }

    protected virtual void onActivated()
    {
    }
    protected virtual void onDeactivated()
    {
    }

    protected override void Init()
    {
        base.Init();
        // Looks for an Animator on this object first, then takes the first one in its children; if
        // there is none, the object is destroyed.
        if (TargetAnimator == null)
        {
            TargetAnimator = GetComponent<Animator>();
        }

        if (TargetAnimator == null)
        {
            Animator[] animators = GetComponentsInChildren<Animator>();

            if (animators.Length > 0)
            {
                TargetAnimator = animators[0];

                if (animators.Length > 1)
                    Debug.LogWarning("Multiple animators found in chldren - taking only the first one!");
            }
        }

        if (TargetAnimator == null)
        {
            Debug.LogError("SightSwitch must contain Animator to work. Will destroy to prevent failures!");
            Destroy(gameObject);
        }
    }

    protected override void onSightEnter()
    {
        base.onSightEnter();
        if (TargetAnimator != null)
            TargetAnimator.SetBool("Focus", Focus);
    }
    protected override void onSightExit()
    {
        base.onSightExit();
        if (TargetAnimator != null)
            TargetAnimator.SetBool("Focus", Focus);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (Focus && !Active)
        {
            if (TargetAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Active"))
            {
                // Activation waits until the Animator has left the Active-tagged state once since
                // the last reset, which clears resetInProgress.
                if(!resetInProgress)
                    Active = true;
            }
            else
            {
                resetInProgress = false;
            }
        }
    }

    protected override void onTriggerDisabled()
    {
        base.onTriggerDisabled();

        if (TargetAnimator != null)
        {
            // Speed 0 freezes the Animator, and enabling the trigger restores normal speed 1.
            TargetAnimator.speed = 0;
        }
    }
    protected override void onTriggerEnabled()
    {
        base.onTriggerEnabled();

        if (TargetAnimator != null)
        {
            TargetAnimator.speed = 1;
        }
    }
}
