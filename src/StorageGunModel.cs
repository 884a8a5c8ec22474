/*
 * Keeps the player's weapons as numbered entries under SaveKey, with the entry count stored under
 * SaveKey itself. Load reads the count and loads entries 1 to count. AddLocalData appends a weapon
 * without checking for duplicates, and the two SetLocalData overloads change a stored weapon found
 * by its unique ID.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageGunModel : StorageModel
{
    public ObscuredInt SaveCount;
    public List<StorageGunData> Datas = new List<StorageGunData>();

    /// <summary>
    /// 存储数据
    /// </summary>
    public void AddLocalData(ObscuredInt weaponID, ObscuredInt level, ObscuredInt quality, ObscuredInt qualityGrade)
    {
        // The incremented SaveCount becomes the new UniqueID; State is never assigned, so it keeps
        // its default false.
        SaveCount = SaveCount + 1;
        StorageGunData data = new StorageGunData();
        data.SetKeyAndUniqueID(SaveKey, SaveCount);
        data.Level = level;
        data.WeaponID = weaponID;
        data.Quality = quality;
        data.QualityGrade = qualityGrade;
        Datas.Add(data);
        data.Save();
        // The entry is written before the count, so a count of n is stored only once entry n
        // exists.
        Save();
    }

    public void SetLocalData(ObscuredInt uniqueID, ObscuredInt level, ObscuredInt quality, ObscuredInt qualityGrade)
    {
        // Matches on the unique ID, not the weapon ID, and stops at the first hit; an unknown ID
        // changes nothing.
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].UniqueID == uniqueID)
            {
                Datas[i].Level = level;
                Datas[i].Quality = quality;
                Datas[i].QualityGrade = qualityGrade;
                Datas[i].Save();
                break;
            }
        }
    }
    public void SetLocalData(ObscuredInt uniqueID, bool state)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].UniqueID == uniqueID)
            {
                Datas[i].State = state;
                Datas[i].Save();
                break;
            }
        }
    }

    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        for (int i = 0; i < SaveCount; i++)
        {
            StorageGunData data = new StorageGunData();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }
    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }
}
