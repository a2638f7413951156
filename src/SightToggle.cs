/*
 * A sight switch that reports its Id through onToggledEvent whenever it activates, and registers
 * itself with its ToggleGroup during Init, which runs in Start.
 */
using System;

public class SightToggle : SightSwitch
{
    public ToggleGroup ToggleGroup;

    public string Id = "undefined"; 

    public event Action<string> onToggledEvent = id => { };

    protected override void onActivated()
    {
        base.onActivated();
        onToggledEvent(Id);
    }

    protected override void Init()
    {
        base.Init();
        if (ToggleGroup != null)
        {
            ToggleGroup.RegisterToggle(this);
        }
    }
}
