/*
 * Marks one body region of a shootable character and reports hits on it. Awake makes sure a
 * Rigidbody exists, adding a kinematic one if none is found. OnFire spawns blood at the hit point
 * through FXManager and raises OnShotEvent with the weapon, this area and the hit. getHit turns
 * the region into a hit-name string and splits chest hits by side.
 */
using UnityEngine;
using System.Collections;

public class HitArea : MonoBehaviour, IFireable {

	public enum Type
	{
        Head,
        Chest,
        Leg,
        ArmLeft,
        ArmRight,
	}

    private bool wasHited = false;

    /// <summary>
    /// Starting with an empty handler lets OnShotEvent be raised without a null check.
    /// </summary>
    public event System.Action<SimpleWeapon, HitArea, RaycastHit> OnShotEvent = (weapon, hitArea, hit) => { };

    public Type AreaType = Type.Chest;

    public string getHit(Vector3 hitPos)
    {
        if (AreaType == Type.Head)
        {
            return "HeadHit";
        }

        if (AreaType == Type.Leg)
        {
            return "LegHit";
        }

        if (AreaType == Type.ArmLeft)
        {
            return "RightHit";
        }
        if (AreaType == Type.ArmRight)
        {
            return "LeftHit";
        }

        if (AreaType == Type.Chest)
        {
            // The vertical part of the offset is dropped, then compared with the local right axis.
            // For example, an offset of (-1,0,0) against right (1,0,0) gives 180 degrees and
            // returns RightHit, while (1,0,0) gives 0 and returns LeftHit.
            Vector3 localpoint = hitPos - transform.position;
            Vector3 ProjectionToPlane = Vector3.ProjectOnPlane(localpoint, transform.up);
            if (Vector3.Angle(ProjectionToPlane, transform.right) > 90)
            {
                return "RightHit";
            }
            return "LeftHit";
        }

        return "Hit";
    }

	void Awake () {
        Rigidbody hbRigid = GetComponent<Rigidbody>();
        if (hbRigid == null)//если нет рб, то добавляем с кинематикой
        {
            hbRigid = gameObject.AddComponent<Rigidbody>();
            hbRigid.isKinematic = true;
        }
	}

    public void OnFire(SimpleWeapon wpn, RaycastHit hit)
    {
        FXManager.instance.MakeRandomBlood(transform, hit.point);
        OnShotEvent(wpn, this, hit);
    }

    IEnumerator waitSomeTime()
    {
        yield return new WaitForSeconds(0.25f);
        wasHited = false;
    }
}
