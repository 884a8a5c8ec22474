using System;
using SimpleSQL;

/// <summary>
/// 掉落配置表
/// </summary>
public class DropConfig : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "DropConfig";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string describe { get; set; }
    /// <summary>
    /// 对象1类型
    /// </summary>
    public int type1 { get; set; }
    /// <summary>
    /// 对象1ID
    /// </summary>
    public int id1 { get; set; }
    /// <summary>
    /// 对象1数量
    /// </summary>
    public int num1 { get; set; }
    /// <summary>
    /// 对象1权重
    /// </summary>
    public int weight1 { get; set; }
    /// <summary>
    /// 对象2类型
    /// </summary>
    public int type2 { get; set; }
    /// <summary>
    /// 对象2ID
    /// </summary>
    public int id2 { get; set; }
    /// <summary>
    /// 对象2数量
    /// </summary>
    public int num2 { get; set; }
    /// <summary>
    /// 对象2权重
    /// </summary>
    public int weight2 { get; set; }
    /// <summary>
    /// 对象3类型
    /// </summary>
    public int type3 { get; set; }
    /// <summary>
    /// 对象3ID
    /// </summary>
    public int id3 { get; set; }
    /// <summary>
    /// 对象3数量
    /// </summary>
    public int num3 { get; set; }
    /// <summary>
    /// 对象3权重
    /// </summary>
    public int weight3 { get; set; }
    /// <summary>
    /// 对象4类型
    /// </summary>
    public int type4 { get; set; }
    /// <summary>
    /// 对象4ID
    /// </summary>
    public int id4 { get; set; }
    /// <summary>
    /// 对象4数量
    /// </summary>
    public int num4 { get; set; }
    /// <summary>
    /// 对象4权重
    /// </summary>
    public int weight4 { get; set; }
    /// <summary>
    /// 对象5类型
    /// </summary>
    public int type5 { get; set; }
    /// <summary>
    /// 对象5ID
    /// </summary>
    public int id5 { get; set; }
    /// <summary>
    /// 对象5数量
    /// </summary>
    public int num5 { get; set; }
    /// <summary>
    /// 对象5权重
    /// </summary>
    public int weight5 { get; set; }

    /// <summary>
    /// The copy is shallow, so describe is shared. Each of the five fixed slots carries type, id,
    /// count and weight columns, and no total weight is stored.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
