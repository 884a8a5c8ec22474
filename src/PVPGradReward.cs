/*
 * Holds the same columns as PVPGrad, except that its last int column is named reward instead of
 * rewardId.
 */
using System;

public class PVPGradReward : ICloneable
{

    public static string tableName = "PVPGradReward";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int pointDown { set; get; }
    public int pointUp { set; get; }
    public string gradName { set; get; }
    public string gradIcon { set; get; }
    public int reward { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
