/*
 * Row type for the chapterReward table, keyed by id, linking a chapter and difficulty to a level
 * name and a reward id; Clone gives a shallow copy.
 */
using System;
using SimpleSQL;

public class chapterReward : System.ICloneable
{
    public chapterReward() { }
    public static string tableName = "chapterReward";
    [PrimaryKey]
    public int id { get; set; }
    public int chapterId { get; set; }
    public int difficultyId { get; set; }
    public string levelName { get; set; }
    public int rewardId { get; set; }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
