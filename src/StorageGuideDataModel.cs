/*
 * Persists guide records as a count stored under SaveKey plus one entry per record, each keyed by
 * SaveKey followed by its 1-based index. Load rebuilds the list from that count. AddLocalData
 * inserts a record or updates an existing one by ID, writing the entry and, for new records, the
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class StorageGuideDataModel : StorageModel
{
    public ObscuredInt SaveCount;
    public List<StorageGuideData> Datas = new List<StorageGuideData>();
    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        // Entries are numbered from 1, so with SaveCount 3 the keys read are SaveKey followed by
        // 1, 2 and 3.
        for (int i = 0; i < SaveCount; i++)
        {
            StorageGuideData data = new StorageGuideData();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }
    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }
    public StorageGuideData AddLocalData(int ID, int value = 0)
    {
        StorageGuideData data = GetLocalData(ID);
        if (data == null)
        {
            // The incremented SaveCount becomes the new record's unique ID; it stays equal to
            // Datas.Count as long as records are added only through this method.
            SaveCount = SaveCount + 1;
            data = new StorageGuideData();
            data.SetKeyAndUniqueID(SaveKey, SaveCount);
            data.ID = ID;
            data.Value = value;
            Datas.Add(data);
            Save();
        }
        else
        {
            data.Value = value;
        }
        data.Save();
        return data;

    }
    public StorageGuideData GetLocalData(int ID)
    {
        StorageGuideData result = null;
        // The loop has no break, so if two records share an ID the last one is returned; it
        // returns null when none match.
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].ID == ID)
            {
                result = Datas[i];
            }
        }
        return result;
    }
}
