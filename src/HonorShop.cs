/*
 * Maps a HonorShop table row: an int key, string name, objectFrame and pic columns, an int
 * goodsType, and a shallow Clone.
 */
using System;

public class HonorShop : ICloneable
{

    public static string tableName = "HonorShop";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string name { set; get; }
    public string objectFrame { set; get; }
    public string pic { set; get; }
    public int goodsType { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
