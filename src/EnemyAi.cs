using System;
using SimpleSQL;

/// <summary>
/// 敌人AI行为编辑
/// </summary>
public class EnemyAi : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "EnemyAi";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 系统提供的AI路线
    /// </summary>
    public int aiPath { get; set; }
    /// <summary>
    /// 攻击距离
    /// </summary>
    public float attackRange { get; set; }
    /// <summary>
    /// guardRange is a float like attackRange.
    /// </summary>
    public float guardRange { get; set; }
    /// <summary>
    /// 攻击间隔
    /// </summary>
    public string attackInterval { get; set; }
    /// <summary>
    /// 攻击时间
    /// </summary>
    public string attackTime { get; set; }
    /// <summary>
    /// 重装
    /// </summary>
    public float reload { get; set; }
    /// <summary>
    /// 巡逻停留点
    /// </summary>
    public string patrolStayPoint { get; set; }
    /// <summary>
    /// 巡逻停留时间
    /// </summary>
    public string patrolStayTime { get; set; }
    /// <summary>
    /// 仇视范围
    /// </summary>
    public float viewFOV { get; set; }

    /// <summary>
    /// The copy is shallow. attackInterval, attackTime, patrolStayPoint and patrolStayTime are
    /// stored as text, so any numbers in them must be parsed where the row is used.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
