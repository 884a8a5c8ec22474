/*
 * Maps a Mission table row keyed by a string id; every column, missionParmA and missionParmB
 * included, is a string, and Clone copies all of them.
 */
using System;

public class Mission : ICloneable
{

    public static string tableName = "Mission";
    [SimpleSQL.PrimaryKey]
    public string id { set; get; }
    public string missionType { set; get; }
    public string missionTypeDescribe { set; get; }
    public string missionTypeSub { set; get; }
    public string missionDescribe { set; get; }
    public string missionParmA { set; get; }
    public string missionParmB { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
