/*
 * Maps one row of the LevelAttr table to a SimpleSQL class with an int primary key id. Its columns
 * are only ints and strings, with no floats.
 */
using System;

public class LevelAttr : ICloneable
{

    public static string tableName = "LevelAttr";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int levelType { set; get; }
    public int chapter { set; get; }
    public int difficultyId { set; get; }
    public string sceneName { set; get; }
    public string levelDataName { set; get; }
    public string name { set; get; }
    public string sceneIcon { set; get; }
    public int lifeTimeInS { set; get; }
    public int reviveMaxCount { set; get; }
    public string levelDescription { set; get; }
    public string loadingPic { set; get; }
    public string bgMscName { set; get; }
    public int rewardGold { set; get; }
    public int rewardExp { set; get; }
    public int randomReward { set; get; }
    public int unlock1 { set; get; }
    public int unlock2 { set; get; }
    /// <summary>
    /// Three mission slots share one pattern: an int mission number, a string Parm column and a
    /// string explain column, repeated for mission2 and mission3.
    /// </summary>
    public int mission1 { set; get; }
    public string mission1Parm { set; get; }
    public string mission1explain { set; get; }
    public int mission2 { set; get; }
    public string mission2Parm { set; get; }
    public string mission2explain { set; get; }
    public int mission3 { set; get; }
    public string mission3Parm { set; get; }
    public string mission3explain { set; get; }
    /// <summary>
    /// victoryCondition and both of its parameters are strings, so any numbers in them stay as text
    /// until parsed.
    /// </summary>
    public string victoryCondition { set; get; }
    public string victoryParm1 { set; get; }
    public string victoryParm2 { set; get; }
    public string levelTrigger { set; get; }
    public string triggerID { set; get; }
    public int nextLevel { set; get; }
    public int showWaveTips { set; get; }
    public int guideIndex { set; get; }
	/// <summary>
	/// No column is a reference type other than the immutable string, so the shallow clone can be
	/// edited without touching the source row.
	/// </summary>
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
