/*
 * Maps a SkillSeq table row keyed by id, whose skills, seq, delay and des columns are all kept as
 * strings.
 */
using System;

public class SkillSeq : ICloneable
{

    public static string tableName = "SkillSeq";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string skills { set; get; }
    public string seq { set; get; }
    public string delay { set; get; }
    public string des { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
