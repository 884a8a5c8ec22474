/// <summary>
/// WeaponConfig.projectileType holds these values, and ProjectileManager.prefabs is indexed by
/// them.
/// </summary>
public enum ProjectileType
{
    Bullet = 0,
    Mgl = 1,
    Plasma = 2,
    Laser = 3,
    Flame = 4,
    Boss1Laser = 5,
}
