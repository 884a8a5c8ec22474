/*
 * Maps a SkillItem table row keyed by id; impactValue and cd are floats, impactType and weight are
 * ints, and graphData, des and raiseCondition are strings.
 */
using System;

public class SkillItem : ICloneable
{

    public static string tableName = "SkillItem";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string graphData { set; get; }
    public string des { set; get; }
    public int impactType { set; get; }
    public float impactValue { set; get; }
    public string raiseCondition { set; get; }
    public int weight { set; get; }
    public float cd { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
