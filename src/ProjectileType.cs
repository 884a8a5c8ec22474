/// <summary>
/// WeaponConfig.projectileType holds these values (the guns' rows give 1, a bullet), and
/// ProjectileManager.prefabs is indexed by them.
/// </summary>
public enum ProjectileType
{
    Bullet = 1,
    Mgl = 2,
    Plasma = 3,
    Laser = 4,
    Flame = 5,
    Boss1Laser = 6,
}
