/*
 * Maps a LevelEndless table row keyed by id, with int levelId, wave and round columns, a float
 * spawnDelay and a string enemy column.
 */
using System;

public class LevelEndless : ICloneable
{

    public static string tableName = "LevelEndless";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int levelId { set; get; }
    public int wave { set; get; }
    public int round { set; get; }
    public int enemyNumber { set; get; }
    public float spawnDelay { set; get; }
    public string enemy { set; get; }
    public int birthPoint { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
