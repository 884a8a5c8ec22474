using System;
using SimpleSQL;

/// <summary>
/// 战斗经验配置
/// </summary>
public class ExpConfig : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "ExpConfig";

    /// <summary>
    /// 主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 等级达到
    /// </summary>
    public int level { get; set; }
    /// <summary>
    /// 所需经验
    /// </summary>
    public int exp { get; set; }

    /// <summary>
    /// The copy is shallow. Each row pairs a level with the experience needed to reach it.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
