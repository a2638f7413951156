/*
 * Plain per-weapon settings with defaults, looked up by type and read by SimpleWeapon for timing,
 * ammo, range, noise and punch reach.
 */
using System;

using UnityEngine;

public class WeaponStats
{
    public String Name;

    public TrajectoryType trajectoryType = TrajectoryType.Straight;
    public float InBurstInterval;
    public float TimeToShoot = 0.2f;
    public float ShotsInterval = 1;
    public float ReloadTime = 3;

    public int ClipSize = -1;
    /// <summary>
    /// A value above 1 makes SimpleWeapon fire bursts with InBurstInterval between shots.
    /// </summary>
    public int BurstCount = 1;

    public float Damage = 5;

    public float SoundRadius = 10;

    public float ShootingDistance = 20;

    public float PanchRadius =1;

    public float PanchDistance = 1;

    public enum TrajectoryType
    {
        Straight,
        Balistic
    }
}
