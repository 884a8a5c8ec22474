/*
 * Maps a PVPMate table row keyed by id; most int columns come in pairs such as hpDown and hpUp,
 * and the last four columns are strings.
 */
using System;

public class PVPMate : ICloneable
{

    public static string tableName = "PVPMate";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int num { set; get; }
    /// <summary>
    /// pointDowm, damageDowm and lvDowm must be referenced exactly as spelled here, apart from
    /// their Up partners.
    /// </summary>
    public int pointDowm { set; get; }
    public int pointUp { set; get; }
    public int pointDownAi { set; get; }
    public int pointUpAi { set; get; }
    public int hpDown { set; get; }
    public int hpUp { set; get; }
    public int damageDowm { set; get; }
    public int damageUp { set; get; }
    public int lvDowm { set; get; }
    public int lvUp { set; get; }
    public string aiId { set; get; }
    public string gun { set; get; }
    public string rolePolice { set; get; }
    public string roleBandit { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
