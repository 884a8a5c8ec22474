/*
 * Maps a TankDataEnemy table row keyed by id; its properties match TankData name for name and type
 * for type, and only the class and its tableName differ.
 */
using System;

public class TankDataEnemy : ICloneable
{

    public static string tableName = "TankDataEnemy";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int tankId { set; get; }
    public int tankLv { set; get; }
    public int tankLvUpCostId { set; get; }
    /// <summary>
    /// tankSpeedNomal and increaseSpped are spelled as in TankData, so code that copies fields
    /// between the two by name finds matching properties.
    /// </summary>
    public float tankSpeedNomal { set; get; }
    public float tankSpeedTurn { set; get; }
    public float range { set; get; }
    public int firePower { set; get; }
    public float penetrate { set; get; }
    public float crit { set; get; }
    public int fireRate { set; get; }
    public int magazineSize { set; get; }
    public float reloadSpeed { set; get; }
    public float accuracy { set; get; }
    public float recoil { set; get; }
    public float critDamage { set; get; }
    public float headshotDamage { set; get; }
    public float tankPenetrate { set; get; }
    public int bulletNum { set; get; }
    public float accuracyAngle { set; get; }
    public float stabilityAngle { set; get; }
    public float maxUpValue { set; get; }
    public float upValue { set; get; }
    public float downValue { set; get; }
    public float shakeValue { set; get; }
    public float backSpeed { set; get; }
    public float aimFov { set; get; }
    public float aimAngle { set; get; }
    public float diffuseRatio { set; get; }
    public float skewRatio { set; get; }
    public float increaseSpped { set; get; }
    public float decreaseSpeed { set; get; }
    /// <summary>
    /// ballisticId stays a float, matching TankData.
    /// </summary>
    public float ballisticId { set; get; }
    public int buffId { set; get; }
    public int accuracyShoot { set; get; }
	/// <summary>
	/// Clone returns a TankDataEnemy, not a TankData; the two types share no base class besides
	/// object, so one cannot stand in for the other despite their identical columns.
	/// </summary>
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
