/*
 * Turns its object into a weapon pick in a GunCabinet: it adds the sight components, points the
 * toggle at the icon's Animator and names the toggle after WeaponType.
 */
using UnityEngine;

public class WeaponToggle : MonoBehaviour
{
    public GunCabinet GunCabinet;
    public RectTransform ActivationIcon;
    public WeaponType WeaponType;

    void Awake()
    {
        SightSwitch sw = gameObject.AddComponent<SightSwitch>();
        SightToggle swt = gameObject.AddComponent<SightToggle>();

        if (ActivationIcon != null)
        {
            swt.TargetAnimator = ActivationIcon.GetComponent<Animator>();
        }
        if (GunCabinet != null)
        {
            swt.ToggleGroup = GunCabinet;
        }

        // Awake runs before the toggle's Start, so this Id is the one registered with the group.
        swt.Id = WeaponType.ToString();
    }
}
