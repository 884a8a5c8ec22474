/*
 * Persists level records as numbered entries under SaveKey, with the count stored at SaveKey.
 * Unlike the other list models, Load clears the list first, so reloading replaces the records
 * instead of appending to them.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using LuaInterface;
public class StorageLevelModel : StorageModel
{
    public ObscuredInt SaveCount;

    public List<StorageLevelData> Datas = new List<StorageLevelData>();

    public override void Load(string key)
    {
        IsLoad = true;
        Datas.Clear();
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        for (int i = 0; i < SaveCount; i++)
        {
            StorageLevelData data = new StorageLevelData();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }
    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }


    /// <summary>
    /// Takes a record the caller has already filled, gives it the next unique ID and the save key,
    /// writes it and then the count, and logs its level ID and state. It does not check for an
    /// existing record with the same level ID.
    /// </summary>
    public void AddLocalData(StorageLevelData levelData)
    {
        SaveCount = SaveCount + 1;
        levelData.SetKeyAndUniqueID(SaveKey, SaveCount);
        Datas.Add(levelData);
        levelData.Save();
        Save();
        Debugger.Log("关卡解锁" +levelData.levelID+"    关卡状态:"+levelData.levelState);
        
    }
    
    public StorageLevelData GetLocalData(ObscuredInt levelID)
    {
        StorageLevelData result = null;
        for (int i = 0; i < Datas.Count; i++)
        {
            // With no break, the last record with this level ID is returned, or null when none
            // match.
            if (Datas[i].levelID == levelID)
            {
                result = Datas[i];
            }
        }
        return result;
    }
}
