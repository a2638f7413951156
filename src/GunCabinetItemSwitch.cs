/*
 * A sight trigger that mirrors its own focus onto an optional ActivationIcon switch: it focuses
 * the icon on sight enter and clears it on exit.
 */
using UnityEngine;

public class GunCabinetItemSwitch : BaseSightTrigger
{
    public SightSwitch ActivationIcon;

    protected override void onSightEnter()
    {
        base.onSightEnter();
        if (ActivationIcon != null)
            ActivationIcon.Focus = true;
    }

    protected override void onSightExit()
    {
        base.onSightExit();
        if (ActivationIcon != null)
            ActivationIcon.Focus = false;
    }
}
