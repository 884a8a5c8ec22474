/*
 * Maps a MissionDay table row whose nine columns all match, by name and type, the columns of the
 * same name in MissionConfig; only missionDescribe is a string.
 */
using System;

public class MissionDay : ICloneable
{

    public static string tableName = "MissionDay";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int missionType { set; get; }
    public int missionComplete { set; get; }
    public int missionMainType { set; get; }
    public string missionDescribe { set; get; }
    public int missionCompleteType { set; get; }
    public int missionCompleteNum { set; get; }
    public int rewardId { set; get; }
    public int inactive { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
