/*
 * Plays a weapon's shot and reload feedback. OnFire emits one particle from each listed system,
 * restarts the fire sound, queues the shell-drop sound 0.1 s later and notifies shootTest if it is
 * set. OnReload starts the reload sound after reloadTimeToStartSound seconds, and OnStopReload
 * cancels it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponView : MonoBehaviour
{
    public List<ParticleSystem> psList;
    public AudioSource fire;
    public AudioSource fallenBullet;
    public AudioSource reload;
    public ShootLightTest shootTest;
    public float reloadTimeToStartSound;

	private float bulletFallTime = 0.1f;

    public void OnFire()
    {
        foreach (var ps in psList)
        {
            ps.Emit(1);
        }

        makeFireSound();

        if (shootTest != null)
        {
            shootTest.OnShoot();
        }
    }
    private Coroutine reloadSound;

    public void OnReload()
    {
        reloadSound = StartCoroutine(Reload());
    }

    public void OnStopReload()
    {
        // A reload stopped before its sound's delay gets no sound.
        if (reloadSound != null)
        {
            StopCoroutine(reloadSound);
        }
        if (reload != null)
        {
            reload.Stop();
        }
    }
    public void makeFireSound()
    {
        if (fire != null)
        {
            // Rewinding before Play restarts the clip even while the previous shot is still
            // sounding.
            fire.time = 0;
            fire.Play();
        }

        if (fallenBullet != null)
        {
            // Each shot starts its own delayed coroutine, so rapid fire queues one shell sound per
            // shot.
            StartCoroutine(FallenBullet());
        }
    }

    IEnumerator Reload()
    {
	    // The reload sound waits reloadTimeToStartSound seconds. OnStopReload stops the wait or
	    // the sound.
	    yield return new WaitForSeconds(reloadTimeToStartSound);
        if (reload != null)
        {
            reload.time = 0;
            reload.Play();
        }
    }

    IEnumerator FallenBullet()
    {
	    yield return new WaitForSeconds(bulletFallTime);
        fallenBullet.time = 0;
        fallenBullet.Play();
    }
}
