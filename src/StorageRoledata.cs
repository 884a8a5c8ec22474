/*
 * One role record, a role ID and a boolean state, saved as a packed string under Key plus
 * UniqueID. Load splits it back in the order Save writes it, and int.Parse or bool.Parse throws if
 * the stored text does not parse.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageRoledata
    {
    public ObscuredString Key { get; private set; }

    public ObscuredInt UniqueID { get; private set; }

         
    public ObscuredInt RoleID;
    public ObscuredBool State;
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        string[] tmp = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        RoleID = int.Parse(tmp[0]);
        State = bool.Parse(tmp[1]);
    }
    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(), LocalStorageHelper.ArrayToString(RoleID, State));
    }
}
