using System;
using SimpleSQL;

/// <summary>
/// 敌人特写
/// </summary>
public class EnemyCloseup : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "EnemyCloseup";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// enemy03_a006,信号塔位置
    /// </summary>
    public string enemyDesc { get; set; }
    /// <summary>
    /// 敌人名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 敌人类型
    /// </summary>
    public string type { get; set; }

    /// <summary>
    /// The copy is shallow. All three descriptive columns are strings, including type, which is
    /// text here rather than an int.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
