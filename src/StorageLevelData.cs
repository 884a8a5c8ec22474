/*
 * One level's saved state: its level ID, three task IDs and a level state, packed into one string
 * under Key plus UniqueID. Save and Load use the same field order, and Load throws on a missing or
 * malformed entry because it parses each field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageLevelData
    {
    public ObscuredString Key { get; private set; }

    public ObscuredInt UniqueID { get; private set; }
    public ObscuredInt levelID;
    public ObscuredInt taskID1;
    public ObscuredInt taskID2;
    public ObscuredInt taskID3;
    public ObscuredInt levelState;
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        string[] tmp = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        levelID = int.Parse(tmp[0]);
        taskID1 = int.Parse(tmp[1]);
        taskID2 = int.Parse(tmp[2]);
        taskID3 = int.Parse(tmp[3]);
        levelState = int.Parse(tmp[4]);
    }
    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(), LocalStorageHelper.ArrayToString(levelID, taskID1, taskID2, taskID3, levelState));
    }
}
