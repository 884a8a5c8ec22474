/*
 * Persists role records as numbered entries under SaveKey, with their count at SaveKey. Load
 * rebuilds the list, AddLocalData appends a role whose State starts false, and SetLocalData
 * updates the State of the first record with a matching role ID and rewrites only that entry.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageRoleModel : StorageModel
{
	 
    public ObscuredInt SaveCount;
    public List<StorageRoledata> Datas=new List<StorageRoledata>();
    /// <summary>
    /// 设置本地的数据
    /// </summary>
    public void SetLocalData(ObscuredInt roleID, ObscuredBool state)
    { 
        // An unknown role ID leaves every record unchanged.
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].RoleID == roleID)
            {
                Datas[i].State = state;
                Datas[i].Save();
                break;
            }
        }
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    public void AddLocalData(ObscuredInt roleID)
    {
        // The new SaveCount is the record's unique ID, so entry n is written under SaveKey
        // followed by n; no check is made for a role already in the list.
        SaveCount = SaveCount + 1;
        StorageRoledata data = new StorageRoledata();
        data.SetKeyAndUniqueID(SaveKey, SaveCount);
        data.RoleID = roleID;
        data.State = false;
        data.Save();
        Datas.Add(data);
        Save();
    }
    /// <summary>
    /// 加载数据
    /// </summary>
    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        SaveCount = ObscuredPrefs.GetInt(SaveKey);
        for (int i = 0; i < SaveCount; i++)
        {
            StorageRoledata data = new StorageRoledata();
            data.Load(SaveKey, i + 1);
            Datas.Add(data);
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }
}
