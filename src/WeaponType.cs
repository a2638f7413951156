/// <summary>
/// Weapon kinds: the keys of GameConfig.WeaponsConfig and the ids of the gun cabinet's toggles.
/// </summary>
public enum WeaponType
{
    None,
    Pistol,
    AutomaticRifle,
    Rifle,
    Shotgun,
    AuthomaticShotgun,
    Punch
}
