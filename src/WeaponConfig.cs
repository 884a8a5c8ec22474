/*
 * Maps a WeaponConfig table row keyed by id. The five camera columns are floats, and so is every
 * column after radius except fireActionType and sightType, which are strings.
 */
using System;

public class WeaponConfig : ICloneable
{

    public static string tableName = "WeaponConfig";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int weaponType { set; get; }
    public int projectileType { set; get; }
    public int weaponOrder { set; get; }
    public int weaponQuality { set; get; }
    public int weaponPieces { set; get; }
    public string typeName { set; get; }
    public string weaponName { set; get; }
    public int weaponShow { set; get; }
    public string weaponIcon { set; get; }
    public string weaponPic { set; get; }
    public int goodsId { set; get; }
    public string weaponIntroduce { set; get; }
    public string weaponModel { set; get; }
    public string trajectoryRffect { set; get; }
    public float cameraX { set; get; }
    public float cameraY { set; get; }
    public float cameraZ { set; get; }
    /// <summary>
    /// The ui camera has only X and Y columns, unlike the X, Y and Z triple above.
    /// </summary>
    public float uiCameraX { set; get; }
    public float uiCameraY { set; get; }
    public int skillId { set; get; }
    public string cameraInfo { set; get; }
    /// <summary>
    /// radius is an int, while ridiusParam below is a float.
    /// </summary>
    public int radius { set; get; }
    public float maxAngleParam { set; get; }
    public float precision { set; get; }
    public float timesSpreadAgle { set; get; }
    public float retractTime { set; get; }
    public float ridiusParam { set; get; }
    public string fireActionType { set; get; }
    public string sightType { set; get; }
    public float maxUp { set; get; }
    public float maxLr { set; get; }
    public float timeUpAngel { set; get; }
    public float timeLrAngel { set; get; }
    /// <summary>
    /// combat is a float here, unlike the int heroCombat column in PlayerAttr.
    /// </summary>
    public float combat { set; get; }
	/// <summary>
	/// Every column is a value type or string, so the shallow clone shares no mutable state with
	/// this row.
	/// </summary>
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
