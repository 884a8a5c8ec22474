/*
 * Stores item stacks as numbered entries plus a count under SaveKey. AddLocalData adds to the
 * existing stack with the same item ID or creates a new entry, so through this method each item ID
 * gets a single entry.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageItemModel : StorageModel
{
	 
    public ObscuredInt SaveCount;
    public List<StorageItemData> Datas=new List<StorageItemData>();
    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        for (int i = 0; i < SaveCount; i++)
        {
            StorageItemData data = new StorageItemData();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }
    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }
    public void AddLocalData(int itemID,int addNumber=1)
    {
        StorageItemData data = GetLocalData(itemID);
        if (data == null)
        {
            SaveCount = SaveCount + 1;
            data = new StorageItemData();
            data.SetKeyAndUniqueID(SaveKey, SaveCount);
            data.ItemID = itemID;
            // A new entry starts at 0, so Number ends up equal to addNumber, which is 1 by
            // default.
            data.Number += addNumber;
            Datas.Add(data);
            Save();
        }
        else
        {
            // An existing stack only needs its own entry rewritten below; the count under SaveKey
            // does not change.
            data.Number += addNumber;
        }
        data.Save();
    }

    public StorageItemData GetLocalData(int ItemID)
    {
        StorageItemData result = null;
        // The loop has no break, so the last matching entry is returned, or null when none match.
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].ItemID == ItemID)
            {
                result = Datas[i];
            }
        }
        return result;
    }
}
