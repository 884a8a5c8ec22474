/*
 * Maps a TankConfig table row keyed by id; tankType and tankIcon are ints, cameraX, cameraY and
 * cameraZ are floats, and the remaining columns are strings.
 */
using System;

public class TankConfig : ICloneable
{

    public static string tableName = "TankConfig";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public string tankName { set; get; }
    public int tankType { set; get; }
    public int tankIcon { set; get; }
    public string tankPic { set; get; }
    public string tankIntroduce { set; get; }
    public string tankModel { set; get; }
    public string soundReload { set; get; }
    public string soundFire { set; get; }
    public string fireEffect { set; get; }
    /// <summary>
    /// The same column name, trajectoryRffect, also appears in WeaponConfig.
    /// </summary>
    public string trajectoryRffect { set; get; }
    public string meshEffect { set; get; }
    public float cameraX { set; get; }
    public float cameraY { set; get; }
    public float cameraZ { set; get; }
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
