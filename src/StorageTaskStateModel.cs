/*
 * Stores task states as numbered entries plus a count under SaveKey. AddLocalData inserts a task
 * the first time its ID is seen and afterwards overwrites its state, returning the record either
 * way.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageTaskStateModel : StorageModel
{
	 
    public ObscuredInt SaveCount;
    public List<StorageTaskStateData> Datas=new List<StorageTaskStateData>();
    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        for (int i = 0; i < SaveCount; i++)
        {
            StorageTaskStateData data = new StorageTaskStateData();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }
    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }
    public StorageTaskStateData AddLocalData(int ID, int State = 0)
    {
        StorageTaskStateData data = GetLocalData(ID);
        if (data == null)
        {
            // For a new task this takes the next unique ID and also rewrites the count, since Save
            // stores Datas.Count after the add.
            SaveCount = SaveCount + 1;
            data = new StorageTaskStateData();
            data.SetKeyAndUniqueID(SaveKey, SaveCount);
            data.TaskID = ID;
            data.TaskSate = State;
            Datas.Add(data);
            Save();
        }
        else
        {
            // For an existing task only its own entry changes, and data.Save below rewrites it.
            data.TaskSate = State;
        }
        data.Save();
        return data;

    }

    public StorageTaskStateData GetLocalData(int taskID)
    {
        StorageTaskStateData result = null;
        // The loop has no break, so the last record with this task ID is returned, or null when
        // none match.
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].TaskID == taskID)
            {
                result = Datas[i];
            }
        }
        return result;
    }
}
