using UnityEngine;

/// <summary>
/// 组件伤害
/// </summary>
public class ComponentDamage:MonoBehaviour
{
    /// <summary>
    /// 伤害倍数
    /// </summary>
    public float Multiple = 1f;

    /// <summary>
    /// Hits on this object default to Other, with a multiplier of 1.
    /// </summary>
    public DamageInfo.HitPart HitPart = DamageInfo.HitPart.Other;


}
