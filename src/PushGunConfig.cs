/*
 * Maps a PushGunConfig table row of int step, gunid, level and batch columns plus a string
 * describe, keyed by id.
 */
using System;

public class PushGunConfig : ICloneable
{

    public static string tableName = "PushGunConfig";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int step { set; get; }
    public int gunid { set; get; }
    public string describe { set; get; }
    public int level { set; get; }
    public int batch { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
