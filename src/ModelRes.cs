/*
 * Maps a ModelRes table row: an int id key with string name and resPath columns.
 */
using System;

public class ModelRes : ICloneable
{

    public static string tableName = "ModelRes";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string name { set; get; }
    public string resPath { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
