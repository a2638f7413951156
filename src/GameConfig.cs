/*
 * Holds game-wide settings as static fields: scene names, the selected weapon, dead-body limits,
 * player and zombie stats, hit-area coefficients and per-weapon stats. Because they are static,
 * the fields live for the whole run and keep changes across scene loads.
 */
using System.Collections.Generic;

public static class GameConfig 
{
    public static string HideoutScene = "Hideout";
    public static string LoaderScene = "startSceneNew";
    public static string SecondScene = "subway_2";
    

    /// <summary>
    /// This is mutable state, not just a constant: it starts as Pistol, and whatever is assigned
    /// later persists across scenes.
    /// </summary>
    public static WeaponType CurrentWeapon = WeaponType.Pistol;
    public static bool finishLevel = false;
    public static int deadBodiesMax = 5;
    public static int deadBodiesTimeMax = 10; 

    /// <summary>
    /// A single shared instance, so changing one of its members changes it for every reader.
    /// </summary>
    public static PlayerStats PlayerStats = new PlayerStats()
    {
        MaxHealth = 5,
        FullHealthRegenTime = 15f
    };
    /// <summary>
    /// The three zombie presets differ only in MaxHealth (10, 20 and 40); speed, rotation speed and
    /// attack distance are the same.
    /// </summary>
    public static EnemyStats DefaultZombieStats = new EnemyStats()
    {
        MaxHealth = 20,
        Speed = 2.7f,
        RotationSpeed = 3f,
        AttackDistance = 1.6f
    };
    public static EnemyStats HardZombieStats = new EnemyStats()
    {
        MaxHealth = 40,
        Speed = 2.7f,
        RotationSpeed = 3f,
        AttackDistance = 1.6f
    };
    public static EnemyStats EasyZombieStats = new EnemyStats()
    {
        MaxHealth = 10,
        Speed = 2.7f,
        RotationSpeed = 3f,
        AttackDistance = 1.6f
    };

    /// <summary>
    /// Coefficients per hit area, relative to the chest at 1: limbs are 0.5 and the head is 3.
    /// </summary>
    public static Dictionary<HitArea.Type, float> AreaDamageCoeff = new Dictionary<HitArea.Type, float>()
    {
        { HitArea.Type.Chest, 1f },
        { HitArea.Type.Leg, 0.5f },
        { HitArea.Type.ArmLeft, 0.5f },
        { HitArea.Type.ArmRight, 0.5f },
        { HitArea.Type.Head, 3.0f }
    };

    /// <summary>
    /// Six entries keyed by WeaponType, all with SoundRadius 10. The two automatic weapons also set
    /// BurstCount and InBurstInterval, and only Punch sets PanchDistance and PanchRadius.
    /// </summary>
    public static Dictionary<WeaponType, WeaponStats> WeaponsConfig = new Dictionary<WeaponType, WeaponStats>()
    {
        { 
            WeaponType.Pistol, new WeaponStats()
            {
                Name = "Pistol",
                ClipSize = 17,
                ShotsInterval = 0.5f, 
                ReloadTime = 2f,
                Damage = 5f,
                SoundRadius = 10f
            } 
        },
        { 
            WeaponType.AutomaticRifle, new WeaponStats()
            {
                Name = "AK-47",
                ClipSize = 30,
                ShotsInterval = 1f,
                BurstCount = 3,
                InBurstInterval = 0.1f,
                SoundRadius = 10f,
                ReloadTime = 4f,
                Damage = 10f
            }
        },
        { 
            WeaponType.Rifle, new WeaponStats()
            {
                Name = "Rifle",
                ClipSize = 5,
                ShotsInterval = 0.5f,
                ReloadTime = 1f,
                Damage = 20f,
                SoundRadius = 10f
            } 
        },
        { 
            WeaponType.Shotgun, new WeaponStats()
            {
                Name = "Shotgun",
                ClipSize = 7,
                ShotsInterval = 1.2f, 
                ReloadTime = 3f,
                Damage = 40f,
                SoundRadius = 10f
            }
        },
        { 
            WeaponType.AuthomaticShotgun, new WeaponStats()
            {
                Name = "AutomaticShotgun",
                ClipSize = 20,
                ShotsInterval = 1.5f,
                BurstCount = 3,
                InBurstInterval = 0.5f,
                ReloadTime = 3f,
                Damage = 30f,
                SoundRadius = 10f,
            }
        },
        {
            WeaponType.Punch, 
            new WeaponStats() {
                Name = "Punch",
                ClipSize = 1,
                ShotsInterval = 0.5f,
                ReloadTime = 1f,
                Damage = 3f,
                PanchDistance = 1f,
                PanchRadius = 1f,
                SoundRadius = 10f
            }
        },
    };
}
