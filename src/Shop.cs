/*
 * Maps a Shop table row keyed by id; maxPower and notsaleDescribe are strings, and dataId and
 * goodsId are plain int columns.
 */
using System;

public class Shop : ICloneable
{

    public static string tableName = "Shop";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int type { set; get; }
    public string name { set; get; }
    public int shopType { set; get; }
    public string maxPower { set; get; }
    /// <summary>
    /// price is the only float column; every other numeric column in this row is an int.
    /// </summary>
    public float price { set; get; }
    public string objectFrame { set; get; }
    public string pic { set; get; }
    public string describe { set; get; }
    public int dataId { set; get; }
    public int goodsId { set; get; }
    public int notsaleIcon { set; get; }
    public string notsaleDescribe { set; get; }
    public int maxFighting { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
