using System;
using SimpleSQL;

/// <summary>
/// 镜头动画编辑器
/// </summary>
public class AppearLensInfo : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "AppearLensInfo";

    /// <summary>
    /// 这是主键标识, 镜头动画编辑器1个表对应多行不用主键也行
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 要播放的动画的名字
    /// </summary>
    public string anim { get; set; }
    /// <summary>
    /// 动画的解说
    /// </summary>
    public string discript { get; set; }

    /// <summary>
    /// The copy is shallow, so anim and discript are shared, but strings cannot change in place.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
