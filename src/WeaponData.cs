/*
 * Maps a WeaponData table row keyed by id, with int weaponId and weaponLv columns and numeric
 * stats. WeaponDataEnemy declares the same properties with the same types, so the two have to
 * change together.
 */
using System;

public class WeaponData : ICloneable
{

    public static string tableName = "WeaponData";
    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    public int weaponId { set; get; }
    public int weaponLv { set; get; }
    public int weaponLvUpCostId { set; get; }
    /// <summary>
    /// firePower and fireRate are floats here, whereas TankData stores both as ints.
    /// </summary>
    public float firePower { set; get; }
    public float penetrate { set; get; }
    public float crit { set; get; }
    public float fireRate { set; get; }
    public int magazineSize { set; get; }
    /// <summary>
    /// This table uses reloadTime, where TankData and WeaponInitial use reloadSpeed.
    /// </summary>
    public float reloadTime { set; get; }
    public float accuracy { set; get; }
    public float recoil { set; get; }
    public float critDamage { set; get; }
    public float headshotDamage { set; get; }
    public float weaponPenetrate { set; get; }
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
    public int accuracyShoot { set; get; }
    public float speed { set; get; }
    public float impactRange { set; get; }
    /// <summary>
    /// ballisticId and buffId are ints here; TankData keeps ballisticId as a float.
    /// </summary>
    public int ballisticId { set; get; }
    public int buffId { set; get; }
	/// <summary>
	/// Cloning a row with weaponLv 3 and setting the clone's weaponLv to 4 leaves the original at
	/// 3, because every column is copied by value.
	/// </summary>
	public object Clone() 
    {
        return this.MemberwiseClone(); //浅拷贝
    }
}
