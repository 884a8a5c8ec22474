/*
 * Maps a Reward table row: an int id key, a string describe, an int totalNum and five slots, each
 * a typeN, idN and numN int triple.
 */
using System;

public class Reward : ICloneable
{

    public static string tableName = "Reward";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string describe { set; get; }
    public int totalNum { set; get; }
    /// <summary>
    /// Slots run from 1 to 5 in a fixed order; a sixth entry would need three new properties here
    /// and three new columns in the table.
    /// </summary>
    public int type1 { set; get; }
    public int id1 { set; get; }
    public int num1 { set; get; }
    public int type2 { set; get; }
    public int id2 { set; get; }
    public int num2 { set; get; }
    public int type3 { set; get; }
    public int id3 { set; get; }
    public int num3 { set; get; }
    public int type4 { set; get; }
    public int id4 { set; get; }
    public int num4 { set; get; }
    public int type5 { set; get; }
    public int id5 { set; get; }
    public int num5 { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
