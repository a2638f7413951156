/*
 * Keeps one child SimpleWeapon per WeaponType and shows only the chosen one. Awake collects and
 * hides every weapon, and PickWeapon switches between them. Animator parameters follow speed and
 * reload timing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponHolder : MonoBehaviour {

    private Animator animator;

    private Dictionary<WeaponType, SimpleWeapon> weapons = new Dictionary<WeaponType, SimpleWeapon>();

    void Awake(){
        // GetComponentsInChildren skips inactive objects by default, so weapons already hidden
        // before Awake are not registered.
        SimpleWeapon[] ws = GetComponentsInChildren<SimpleWeapon>();
        foreach (SimpleWeapon w in ws){
            // A later weapon of the same type replaces the earlier one in the map, though both are
            // hidden.
            weapons[w.Type] = w;
            w.gameObject.SetActive(false);
        }
        animator = GetComponent<Animator>();
        if (animator == null)
            animator = GetComponentInChildren<Animator>();
    }

    public SimpleWeapon PickWeapon(WeaponType t){
        if (t == WeaponType.None)
        {
            foreach (SimpleWeapon w in weapons.Values)
            {
                w.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!weapons.ContainsKey(t))
            {
                Debug.LogError("Can't Select weapon type " + t + ": Key not found");
                return null;
            }

            // If the chosen weapon is already active, nothing is switched and it is returned as
            // is.
            if (!weapons[t].gameObject.activeSelf)
            {
                foreach (SimpleWeapon w in weapons.Values)
                {
                    w.gameObject.SetActive(w.Type == t);
                }
            }
        }
        if (t != WeaponType.None)
            return weapons[t];
        return null;
    }

    public void OnSpeedChange(float data)
    {
        if (animator != null)
            animator.SetFloat("Speed", data);
    }

    public void AnimateReload(float duration)
    {
        if (animator != null)
            StartCoroutine(doAnimateReload(duration));
    }

    private IEnumerator doAnimateReload(float duration){
        animator.SetBool("Reloading", true);
        // The Reloading flag is cleared half a second before the given duration ends, so a
        // duration of 3 s keeps it on for 2.5 s.
        yield return new WaitForSeconds(duration - 0.5f);
        animator.SetBool("Reloading", false);
    }
}
