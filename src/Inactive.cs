/*
 * Maps an Inactive table row of three int columns, keyed by id, with a shallow Clone.
 */
using System;

public class Inactive : ICloneable
{

    public static string tableName = "Inactive";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int inactive { set; get; }
    public int rewardId { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
