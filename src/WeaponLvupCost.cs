/*
 * Row type for the WeaponLvupCost table, keyed by id, pairing a level with its cost; Clone returns
 * a shallow copy.
 */
using System;
using SimpleSQL;

public class WeaponLvupCost : ICloneable
{
    public WeaponLvupCost() { }
    public static string tableName = "WeaponLvupCost";
    [PrimaryKey]
    public int id { get; set; }
    public int level { get; set; }
    public int cost { get; set; }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
