/// <summary>
/// 伤害信息
/// </summary>
public class DamageInfo
{

    public DamageInfo.DamageType DaType;
    public DamageInfo.HitPart hitPart;

    public float Normal;

    public float Crit;

    public float Radius;

    /// <summary>
    /// Restores the defaults (bullet damage to the head, with zero normal, crit and radius) so a
    /// reused instance carries nothing from a previous hit.
    /// </summary>
    public void Reset()
    {
        DaType = DamageType.Bullet;
        hitPart = HitPart.Head;
        Normal = 0;
        Crit = 0;
        Radius = 0;
    }

    public enum HitPart
    {
        Head=0,
        UpperBody=1,
        Other=2
    }

    public enum DamageType
    {
        Bullet,
        Item,
        Other
    }
}
