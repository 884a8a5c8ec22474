/*
 * Maps an Items table row keyed by an int id, with int type and popup columns; price is stored as
 * a string, not as a number.
 */
using System;

public class Items : ICloneable
{

    public static string tableName = "Items";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int type { set; get; }
    public string name { set; get; }
    public string describe { set; get; }
    public string get { set; get; }
    public string pic { set; get; }
    public string price { set; get; }
    public int popup { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
