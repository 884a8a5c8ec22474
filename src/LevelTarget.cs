/*
 * Maps a LevelTarget table row: an int levelID plus a type string and two parameter strings for
 * the trigger and for the behavior.
 */
using System;

public class LevelTarget : ICloneable
{

    public static string tableName = "LevelTarget";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int levelID { set; get; }
    public string triggerType { set; get; }
    public string triggerParam1 { set; get; }
    public string triggerParam2 { set; get; }
    public string behaviorType { set; get; }
    public string behaviorParam1 { set; get; }
    public string behaviorParam2 { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
