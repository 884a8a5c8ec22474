/*
 * Maps a PlayerAttr table row keyed by id; runSpeed and walkSpeed are floats, the other numeric
 * columns are ints, and heroName, heroDescribe, pic and heroExtra are strings.
 */
using System;

public class PlayerAttr : ICloneable
{

    public static string tableName = "PlayerAttr";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int heroModel { set; get; }
    public string heroName { set; get; }
    public string heroDescribe { set; get; }
    public string pic { set; get; }
    public string heroExtra { set; get; }
    public int heroCombat { set; get; }
    public int heroHp { set; get; }
    public float runSpeed { set; get; }
    public float walkSpeed { set; get; }
    public int heroDef { set; get; }
    public int heroSex { set; get; }
    public int hpExtra { set; get; }
    public int defExtra { set; get; }
    public int skillSeq { set; get; }
	/// <summary>
	/// A shallow copy is enough, because no column holds a mutable object.
	/// </summary>
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
