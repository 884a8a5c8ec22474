using System;
using SimpleSQL;

/// <summary>
/// 敌人属性编辑器
/// </summary>
public class EnemyAttr : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "EnemyAttr";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 模型ID
    /// </summary>
    public int modelId { get; set; }
    /// <summary>
    /// 类型ID
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// 敌人名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 是否是BOSS怪
    /// </summary>
    public int boss { get; set; }
    /// <summary>
    /// 等级
    /// </summary>
    public int level { get; set; }
    /// <summary>
    /// 血量
    /// </summary>
    public int hp { get; set; }
    /// <summary>
    /// 防御力
    /// </summary>
    public int defense { get; set; }
    /// <summary>
    /// 移动速度奔跑
    /// </summary>
    public float runSpeed { get; set; }
    /// <summary>
    /// 行走速度
    /// </summary>
    public float walkSpeed { get; set; }
    /// <summary>
    /// 拥有的武器的IDs, 以“ | ”分割的整型字符串类型
    /// </summary>
    public string weaponIds { get; set; }
    /// <summary>
    /// AIID
    /// </summary>
    public int aiId { get; set; }
    /// <summary>
    /// 道具ID
    /// </summary>
    public int itemId { get; set; }
    /// <summary>
    /// 道具威力
    /// </summary>
    public int itemPower { get; set; }
    /// <summary>
    /// 道具间隔时间
    /// </summary>
    public int itemIntervalTime { get; set; }
    /// <summary>
    /// 掉落配置表ID
    /// </summary>
    public int dropId { get; set; }
    /// <summary>
    /// 击杀获得点数
    /// </summary>
    public int points { get; set; }
    /// <summary>
    /// 掉落增益类型ID
    /// </summary>
    public int dropBlessId { get; set; }
    /// <summary>
    /// 攻击力
    /// </summary>
    public int attack { get; set; }
    /// <summary>
    /// 击中概率
    /// </summary>
    public int hitProbability { get; set; }
    /// <summary>
    /// 图标路径 新加
    /// </summary>
    public string pic { get; set; }
    /// <summary>
    /// 技能威力
    /// </summary>
    public int skillSeq { get; set; }

    /// <summary>
    /// The copy is shallow. weaponIds is a single string of integer ids split by "|", so it must be
    /// split and parsed before use. boss is an int flag, and dropId refers to a DropConfig row.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
