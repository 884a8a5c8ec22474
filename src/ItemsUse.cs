/*
 * Maps an ItemsUse table row whose primary key id is a string, unlike the int keys of most sibling
 * tables.
 */
using System;

public class ItemsUse : ICloneable
{

    public static string tableName = "ItemsUse";
    [SimpleSQL.PrimaryKey]
    public string id { set; get; }
    public string name { set; get; }
    public string range { set; get; }
    public string damage { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
