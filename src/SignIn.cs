/*
 * Maps a SignIn table row keyed by id, with int rewardDay and rewardId and string rewardPic and
 * text columns.
 */
using System;

public class SignIn : ICloneable
{

    public static string tableName = "SignIn";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int rewardDay { set; get; }
    public int rewardId { set; get; }
    public string rewardPic { set; get; }
    public string text { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
