/*
 * Row type for the WeaponPromote table, keyed by id, holding a weapon's order, quality, name and
 * float stats. The public parameterless constructor matches the new() constraint that
 * ConfigDataHelper puts on T. Clone's shallow copy is a full copy here, because every member is a
 * value type or a string.
 */
using System;
using SimpleSQL;

public class WeaponPromote : ICloneable
{
    public WeaponPromote() { }
    public static string tableName = "WeaponPromote";
    [PrimaryKey]
    public int id { get; set; }
    public int weaponId { get; set; }
    public int weaponOrder { get; set; }
    public int weaponQuality { get; set; }
    public string weaponName { get; set; }
    public float firePower { get; set; }
    public float penetrate { get; set; }
    public float crit { get; set; }
    public float fireRate { get; set; }
    public float magazineSize { get; set; }
    public float reloadSpeed { get; set; }
    public float accuracy { get; set; }
    public float recoil { get; set; }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
