/*
 * Maps a PVPGrad table row with int pointDown and pointUp, string gradName and gradIcon, and an
 * int rewardId.
 */
using System;

public class PVPGrad : ICloneable
{

    public static string tableName = "PVPGrad";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int pointDown { set; get; }
    public int pointUp { set; get; }
    public string gradName { set; get; }
    public string gradIcon { set; get; }
    public int rewardId { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
