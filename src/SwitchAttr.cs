/*
 * Maps a SwitchAttr table row keyed by id, with int active and notifyId and string model,
 * notifyManner, param1 and param2 columns.
 */
using System;

public class SwitchAttr : ICloneable
{

    public static string tableName = "SwitchAttr";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string model { set; get; }
    public int active { set; get; }
    public int notifyId { set; get; }
    public string notifyManner { set; get; }
    public string param1 { set; get; }
    public string param2 { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
