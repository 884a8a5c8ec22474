/*
 * Defines one row of the GuideAttr table as a SimpleSQL-mapped class: each public property is a
 * column, id is the key, and Clone returns a copy of the row.
 */
using System;

public class GuideAttr : ICloneable
{

    /// <summary>
    /// A static field, so it belongs to the class rather than to any row and is shared by every
    /// instance; its value matches the class name.
    /// </summary>
    public static string tableName = "GuideAttr";
    /// <summary>
    /// SimpleSQL's PrimaryKey attribute makes id the key column, so no two rows may share an id.
    /// </summary>
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int guideStep { set; get; }
    public int guideSubStep { set; get; }
    public string startMode { set; get; }
    public string activeCondition { set; get; }
    public string condition { set; get; }
    public string actionType { set; get; }
    public int angle { set; get; }
    public string actionParam { set; get; }
    public int blackType { set; get; }
    public int blueBgType { set; get; }
    public int maskType { set; get; }
    public string triggerFinish { set; get; }
    public int save { set; get; }
    public string preActionType { set; get; }
    public string preActionParam { set; get; }
    public string postActionType { set; get; }
    public string postActionParam { set; get; }
    public int guideContentType { set; get; }
    public string guideContentPosition { set; get; }
    public string guideContent { set; get; }
    public string guideContentSize { set; get; }
    public int arrowType { set; get; }
    public string fingerPosition { set; get; }
    public int guideReminderType { set; get; }
    public string guideReminderSize { set; get; }
    public string guideReminderContent { set; get; }
    public int isNextIndex { set; get; }
	/// <summary>
	/// Every property is an int or a string, so even a shallow copy gives an independent row:
	/// setting the clone's angle from 0 to 90 leaves the original's angle at 0.
	/// </summary>
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
