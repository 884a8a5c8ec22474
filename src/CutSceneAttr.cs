using System;
using SimpleSQL;

/// <summary>
/// CutSceneAttr的说明
/// </summary>
public class CutSceneAttr : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "CutSceneAttr";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int levelId { get; set; }
    /// <summary>
    /// 模式名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 相机ID
    /// </summary>
    public int groupId { get; set; }
    /// <summary>
    /// 模特ID
    /// </summary>
    public int flockId { get; set; }
    /// <summary>
    /// 持续时间
    /// </summary>
    public float time { get; set; }
    /// <summary>
    /// 1：关卡结束；0：不结束
    /// </summary>
    public int isLevelOver { get; set; }
    /// <summary>
    /// 背景音乐名称
    /// </summary>
    public string bgrMusic { get; set; }

    /// <summary>
    /// The copy is shallow, so name and bgrMusic are shared. time is a float, and isLevelOver is an
    /// int flag rather than a bool.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
