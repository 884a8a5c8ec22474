using System;
using SimpleSQL;

/// <summary>
/// 商品配置
/// </summary>
public class Goods : ICloneable
{
    /// <summary>
    /// Name of DB table.
    /// </summary>
    public static string tableName = "Goods";

    /// <summary>
    /// 这是主键标识
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 表示类型 1:vip 2:弹药 3:新手大供品 4:超值资源大礼包 5:稀有武器大礼包
    /// </summary>
    public int showType { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string describe { get; set; }
    /// <summary>
    /// 文字描述内容，支持\n换行
    /// </summary>
    public string wordDescribe { get; set; }
    /// <summary>
    /// 购买限制 0:无限制 大于0:限制次数
    /// </summary>
    public int buyLimit { get; set; }
    /// <summary>
    /// 商品数量的单位 1:个 2:小时
    /// </summary>
    public int unit { get; set; }
    /// <summary>
    /// 喜豆价格
    /// </summary>
    public float price { get; set; }
    /// <summary>
    /// 支付宝价格
    /// </summary>
    public float priceZfb { get; set; }
    /// <summary>
    /// 微信支付价格
    /// </summary>
    public float priceWx { get; set; }
    /// <summary>
    /// SDK支付id
    /// </summary>
    public string SdkBuy { get; set; }
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int rewardId { get; set; }

    /// <summary>
    /// The copy is shallow. Price is kept in three separate float columns, one per payment method,
    /// so a price change means editing each of them.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
