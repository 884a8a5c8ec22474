/*
 * One task's saved state, stored under Key plus UniqueID as the task ID followed by its state, so
 * base key "t" with UniqueID 4 reads and writes "t4". Load parses the values in Save's order and
 * throws on malformed text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageTaskStateData
{
    public ObscuredString Key { get; private set; }

    public ObscuredInt UniqueID { get; private set; }

         
    public ObscuredInt TaskID;
    public ObscuredInt TaskSate;
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        string[] tmp = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        TaskID = int.Parse(tmp[0]);
        TaskSate = int.Parse(tmp[1]);
    }
    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(), LocalStorageHelper.ArrayToString(TaskID, TaskSate));
    }
}
