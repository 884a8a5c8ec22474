/*
 * Maps a Hero table row with an int primary key plus two int columns, and can clone itself.
 */
using System;

public class Hero : ICloneable
{

    public static string tableName = "Hero";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int heroLevel { set; get; }
    public int heroExp { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
