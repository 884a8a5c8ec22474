using System;
using SimpleSQL;

/// <summary>
/// 通用配置
/// </summary>
public class CommonConfig : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "CommonConfig";

    /// <summary>
    /// 主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 参数1
    /// </summary>
    public string param1 { get; set; }
    /// <summary>
    /// 参数2
    /// </summary>
    public string param2 { get; set; }

    /// <summary>
    /// The copy is shallow, so both param strings are shared with the source, but strings cannot
    /// change in place.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
