/*
 * One weapon record, stored as a single string under Key plus UniqueID, so key "g" with ID 2 gives
 * "g2". Save packs the five fields through LocalStorageHelper and Load unpacks them by position,
 * so both must keep the same field order.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageGunData
    {
    public ObscuredString Key { get; private set; }

    public ObscuredInt UniqueID { get; private set; }

         
    public ObscuredInt Level;
    public ObscuredInt WeaponID;
    public ObscuredBool State;
    public ObscuredInt Quality;
    public ObscuredInt QualityGrade;
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        // int.Parse and bool.Parse throw on malformed text, and a short array throws when indexed,
        // so a missing or corrupt entry makes Load fail here.
        string[] tmp = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        Level = int.Parse(tmp[0]);
        WeaponID = int.Parse(tmp[1]);
        State = bool.Parse(tmp[2]);
        Quality = int.Parse(tmp[3]);
        QualityGrade = int.Parse(tmp[4]);
    }
    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(), LocalStorageHelper.ArrayToString(Level, WeaponID, State, Quality, QualityGrade));
    }
}
