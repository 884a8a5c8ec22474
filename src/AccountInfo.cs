using System;
using SimpleSQL;

/// <summary>
/// 账号信息
/// </summary>
public class AccountInfo : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "AccountInfo";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 英雄ID
    /// </summary>
    public int heroId { get; set; }
    /// <summary>
    /// 金币数量
    /// </summary>
    public int gold { get; set; }
    /// <summary>
    /// 钻石数量
    /// </summary>
    public int diamond { get; set; }
    /// <summary>
    /// 武器1数量
    /// </summary>
    public int weapon1 { get; set; }
    /// <summary>
    /// 武器2数量
    /// </summary>
    public int weapon2 { get; set; }
    /// <summary>
    /// 武器3数量
    /// </summary>
    public int weapon3 { get; set; }
    /// <summary>
    /// 武器4数量
    /// </summary>
    public int weapon4 { get; set; }
    /// <summary>
    /// 急救针包数量
    /// </summary>
    public int items1Num { get; set; }
    /// <summary>
    /// 特殊子弹数量
    /// </summary>
    public int items2Num { get; set; }
    /// <summary>
    /// 定位鞭炮数量
    /// </summary>
    public int items3Num { get; set; }
    /// <summary>
    /// 灵敏度 1:标准
    /// </summary>
    public int sensitivity { get; set; }
    /// <summary>
    /// 音量开关 1:打开 0:关闭
    /// </summary>
    public int music { get; set; }
    /// <summary>
    /// 音效开关 1:打开 0:关闭
    /// </summary>
    public int soundEffect { get; set; }
    /// <summary>
    /// 最大解锁关卡
    /// </summary>
    public int unlockLevel { get; set; }
    /// <summary>
    /// 是否指导 1: 已指导 0:未指导
    /// </summary>
    public int guide { get; set; }
    /// <summary>
    /// 瞄准器
    /// </summary>
    public int aim { get; set; }
    /// <summary>
    /// 开火
    /// </summary>
    public int fire { get; set; }

    /// <summary>
    /// MemberwiseClone makes a shallow copy. Every column here is an int, so the copy holds no
    /// references shared with the source and can be edited on its own.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
