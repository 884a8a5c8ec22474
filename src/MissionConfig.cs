/*
 * Maps a MissionConfig table row keyed by an int id; every column except missionDescribe and
 * goopenui is an int.
 */
using System;

public class MissionConfig : ICloneable
{

    public static string tableName = "MissionConfig";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int nextid { set; get; }
    public int preid { set; get; }
    public int levelcondition { set; get; }
    public int missionType { set; get; }
    public int initState { set; get; }
    /// <summary>
    /// The columns from missionComplete through inactive, together with missionType, appear with
    /// the same names and types in MissionDay.
    /// </summary>
    public int missionComplete { set; get; }
    public int missionMainType { set; get; }
    public string missionDescribe { set; get; }
    public int missionCompleteType { set; get; }
    public int missionCompleteNum { set; get; }
    public int rewardId { set; get; }
    public int inactive { set; get; }
    public string goopenui { set; get; }
    public int order { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
