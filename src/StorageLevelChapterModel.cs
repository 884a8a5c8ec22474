/*
 * Keeps chapter progress records as numbered entries under SaveKey, with their count stored at
 * SaveKey. Records are identified by their chapter and difficulty pair. AddLocalData always
 * appends a fresh record, and GetLocalData looks one up by that pair.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class StorageLevelChapterModel : StorageModel
{
    public ObscuredInt SaveCount;

    public List<StorageLevelChapterData> Datas = new List<StorageLevelChapterData>();

    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        for (int i = 0; i < SaveCount; i++)
        {
            StorageLevelChapterData data = new StorageLevelChapterData();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }

    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }


    public StorageLevelChapterData AddLocalData(ObscuredInt chapter, ObscuredInt diffcult, ObscuredInt completeState)
    {
        // No lookup is done first, so calling this for a pair that already exists creates a second
        // record.
        SaveCount = SaveCount + 1;
        StorageLevelChapterData data = new StorageLevelChapterData();
        data.SetKeyAndUniqueID(SaveKey, SaveCount);
        data.Chapter = chapter;
        data.Diffcult = diffcult;
        data.CompoleteState = completeState;
        data.Save();
        Datas.Add(data);
        Save();
        return data;
    }

    public StorageLevelChapterData GetLocalData(ObscuredInt chapter, ObscuredInt diffcult)
    {
        StorageLevelChapterData result = null;
        for (int i = 0; i < Datas.Count; i++)
        {
            // Both chapter and difficulty must match; with no break, the last matching record is
            // returned if a pair was added twice.
            if (Datas[i].Chapter == chapter && Datas[i].Diffcult == diffcult)
            {
                result = Datas[i];
            }
        }
        return result;
    }
}
