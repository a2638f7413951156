/*
 * A ToggleGroup that turns the id of the toggle just chosen into a WeaponType, plays a pick sound
 * and raises onGunPicked with that value.
 */
using UnityEngine;
using System;

public class GunCabinet : ToggleGroup
{
    public event Action<WeaponType> onGunPicked = t => { };

    public AudioSource pickWeaponAudio;

    protected override void onSwitchToggled(string id)
    {
        base.onSwitchToggled(id);
        Debug.Log(id);
        // Parsing ignores case, so an id written by WeaponType.ToString() maps back to the same
        // value.
        WeaponType? switchTo = Enum.Parse(typeof(WeaponType), id, true) as WeaponType?;
        if (switchTo != null)
        {
            playAudio();
            onGunPicked(switchTo.Value);
        }
        else {
            Debug.LogError("Could not parse WeaponType " + id);
        }
    }

    private void playAudio()
    {
        if (pickWeaponAudio != null)
        {
            pickWeaponAudio.time = 0;
            pickWeaponAudio.Play();
        }
    }
}
