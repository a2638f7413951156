/*
 * Fires hitscan shots from the player's current ray, with ammo, bursts, reload and a melee punch.
 * Stats are looked up from GameConfig.WeaponsConfig by Type on each read. Holding Fire1 fires
 * through ManualFireCoroutine, while TryFire fires through WaitAndFire, which adds an aim delay
 * and a cooldown. Every shot goes through ClickFire, which spends ammo and starts a reload when
 * the clip empties, and ammo changes and reload start and end are announced through events.
 */
using System;
using Soundinstance = DarkTonic.MasterAudio.SoundGroupVariation;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibrum.Input;

public class SimpleWeapon : MonoBehaviour
{
    public WeaponType Type = WeaponType.Pistol;

    public WeaponStats Stats
    {
        get
        {
            return GameConfig.WeaponsConfig[Type];
        }
    }

    public WeaponView View;

    /// <summary>
    /// Starting each event with an empty delegate lets the class raise it without checking for
    /// subscribers.
    /// </summary>
    public event Action<int, int> OnAmmoChangedEvent = delegate { };
    public event Action<float> OnReloadStartedEvent = delegate { };
    public event Action OnReloadCompleteEvent = delegate { };

    private bool canFire = true;

    private int _ammo;
    private int Ammo{
        get{
            return _ammo;
        }
        // Every assignment, including each decrement in ClickFire, raises OnAmmoChangedEvent with
        // the new count and the clip size.
        set{
            _ammo = value;
            OnAmmoChangedEvent(_ammo, Stats.ClipSize);
        }
    }

    /// <summary>
    /// Only silences the Fire1 and B checks in Update; TryFire, ClickFire and Punch still work when
    /// called directly.
    /// </summary>
    private bool off;

    private bool isManualInput;
    private Coroutine manualC;

    private bool reloading;

    void Awake(){
        if (View == null)
            View = GetComponent<WeaponView>();
        if (View == null)
            View = GetComponentInChildren<WeaponView>();
		gameObject.SetActive(true);
    }

    void Update()
    {
        if (!off)
        {
            if (UnityEngine.Input.GetButtonDown("Fire1"))
            {
                ManualFireStart();
            }
            if (UnityEngine.Input.GetButtonUp("Fire1"))
            {
                ManualFireStop();
            }

            if (FibrumInput.GetJoystickButtonDown(FibrumInput.Button.B))
            {
                Punch();
            }
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        
    }

    private RaycastHit hit;
    public void offWeapon(){
        if(!off)
            off = true;
    }
    public void onWeapon(){
        if(off)
            off = false;
    }

    protected void ManualFireStart()
    {
        isManualInput = true;
        // Stops any pending auto-fire so manual and automatic fire do not overlap; the stopped
        // cycle never reaches its end, so it gives canFire back here.
        StopCoroutine("WaitAndFire");
        canFire = true;
        // A burst still running from an earlier press is stopped, so only one loop fires.
        if (manualC != null)
            StopCoroutine(manualC);
        manualC = StartCoroutine(ManualFireCoroutine());
    }

    protected void ManualFireStop()
    {
        isManualInput = false;
    }

    protected IEnumerator ManualFireCoroutine()
    {
        if (Stats.BurstCount > 1)
        {
            // Shrink time covers the gaps between the shots left in one burst: an interval of 0.1,
            // ammo of 10 and BurstCount 3 give 0.2 s.
            CircleAimAlphaController.inst.Shrink((Stats.InBurstInterval * (System.Math.Min(Ammo, Stats.BurstCount) - 1)), CircleAimAlphaController.StateAim.AfterShoot);
            // While the button stays down, a burst weapon keeps firing every InBurstInterval until
            // ammo runs out, not just BurstCount shots.
            while (Ammo > 0)
            {
                if (!isManualInput)
                    break; ;
                ClickFire();
                yield return new WaitForSeconds(Stats.InBurstInterval);
            }
        }
        else
        {
            ClickFire();
        }
        // Clearing the flag lets TryFire start automatic fire again.
        isManualInput = false;
        yield return null;
    }

    public void ResetAmmo()
    {
        Ammo = Stats.ClipSize;
    }

    public void TryFire()
    {
        // Started by name because StopCoroutine with a string, as used in ManualFireStart, stops
        // only coroutines started that way.
        if(canFire && !isManualInput)
            StartCoroutine("WaitAndFire");
    }

    private IEnumerator WaitAndFire()
    {
        // canFire stays false for the whole cycle: with default stats, a single shot blocks for
        // 0.2 s of aiming plus 1 s of cooldown.
        canFire = false;
        CircleAimAlphaController.inst.Shrink(Stats.TimeToShoot, CircleAimAlphaController.StateAim.BeforeShoot);
        yield return new WaitForSeconds(Stats.TimeToShoot);
        if (Stats.BurstCount > 1)
        {
            CircleAimAlphaController.inst.Shrink((Stats.InBurstInterval * (System.Math.Min(Ammo, Stats.BurstCount) - 1)), CircleAimAlphaController.StateAim.AfterShoot);
            for (int i = 0; i < Stats.BurstCount &&  Ammo>0 ; i++)
            {
                ClickFire();

                // No wait follows the last shot of a burst; ShotsInterval covers the gap before
                // the next cycle.
                if (i + 1 < Stats.BurstCount)
                    yield return new WaitForSeconds(Stats.InBurstInterval);
            }
        }
        else
        {
            ClickFire();
        }
        CircleAimAlphaController.inst.Shrink(Stats.ShotsInterval, CircleAimAlphaController.StateAim.AfterShoot);
        yield return new WaitForSeconds(Stats.ShotsInterval);
        canFire = true;
    }

    public void Reload()
    {
        // Ignored while reloading or with a full clip, so repeated calls never stack reload
        // coroutines.
        if (!reloading && Ammo != Stats.ClipSize)
            StartCoroutine(doReload());
        
    }

    private IEnumerator doReload(){
        View.OnReload();
        // reloading makes ClickFire do nothing until the clip is refilled at the end of
        // ReloadTime.
        reloading = true;
        OnReloadStartedEvent(Stats.ReloadTime);
        CircleAimAlphaController.inst.Shrink(Stats.ReloadTime, CircleAimAlphaController.StateAim.Reload);
        yield return new WaitForSeconds(Stats.ReloadTime);
        View.OnStopReload();
        ResetAmmo();
        OnReloadCompleteEvent();
        reloading = false;
    }

    private bool cantMakePunch;

    public void Punch(){
        if (!cantMakePunch){
            // A switched-off weapon on this object, only to carry the Punch stats and identify the
            // hit source; it goes when the cooldown ends.
            SimpleWeapon punch = gameObject.AddComponent<SimpleWeapon>();
            punch.offWeapon();
            punch.Type = WeaponType.Punch;
            // The sphere cast follows the player's current ray with the Punch radius and distance
            // and no layer mask, so every IFireable collider it passes receives OnFire.
            RaycastHit[] hits = Physics.SphereCastAll(PlayerHero.instance.Raycaster.CurrentRaycast, punch.Stats.PanchRadius, punch.Stats.PanchDistance);
            foreach (var hit in hits){
                var target = (hit.collider.gameObject.GetComponent(typeof(IFireable)) as IFireable);
                if (target != null)
                {
                    target.OnFire(punch, hit);
                }

            }

            cantMakePunch = true;
            StartCoroutine(reloadPunch(punch));
        }
    }

    private IEnumerator reloadPunch(SimpleWeapon punch){
        yield return new WaitForSeconds(punch.Stats.ReloadTime);
        cantMakePunch = false;
        Destroy(punch);
    }

    private float soundRadius = 0f;

    private void FireSound()
    {
        soundRadius = Stats.SoundRadius;

        // Every collider within SoundRadius that carries a SoundHitArea is told about the shot
        // through Hit with this transform.
        Collider[] colliders = Physics.OverlapSphere(transform.position, soundRadius);

		foreach(Collider c in colliders)
		{
			SoundHitArea area = c.GetComponent<SoundHitArea>();
			
			if(area)
				area.Hit(transform);
		}
    }

    public void ClickFire()
    {
        if (Ammo < 1 || reloading)
            return;

        // Only the first collider on the shooting layers within ShootingDistance can be hit, and
        // the sound and fire effect play even on a miss.
        if (Physics.Raycast(PlayerHero.instance.Raycaster.CurrentRaycast, out hit, Stats.ShootingDistance, (int)PlayerHero.instance.Raycaster.ShootingLayerMask))
        {
            var target = (hit.collider.gameObject.GetComponent(typeof(IFireable)) as IFireable);
            if (target != null)
                target.OnFire(this, hit);
        }

        FireSound();

        View.OnFire();

        Ammo--;
        // Example: firing the last round takes Ammo from 1 to 0 and starts Reload at once.
        if (Ammo < 1)
        {
            Reload();
        }
    }

}
