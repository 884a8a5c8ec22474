/*
 * Maps a PVPMatching table row; both scoreCondition and enemyIds are kept as strings, not as
 * numbers.
 */
using System;

public class PVPMatching : ICloneable
{

    public static string tableName = "PVPMatching";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string scoreCondition { set; get; }
    public string enemyIds { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
