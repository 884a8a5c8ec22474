/*
 * One inventory entry, an item ID and its count, stored as one packed string under Key plus
 * UniqueID. Load parses the two values in the order Save writes them and throws if the stored
 * string is malformed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageItemData
    {
    public ObscuredString Key { get; private set; }

    public ObscuredInt UniqueID { get; private set; }

    public ObscuredInt ItemID;
    public ObscuredInt Number;
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        string[] tmp = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        ItemID = int.Parse(tmp[0]);
        Number= int.Parse(tmp[1]);
    }
    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(), LocalStorageHelper.ArrayToString(ItemID, Number));
    }
}
