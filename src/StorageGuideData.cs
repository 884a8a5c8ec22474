/*
 * Stores one guide ID and its integer Value as "ID&Value" under the preference key Key followed by
 * UniqueID. Load sets the key and id, then parses the two parts in the order Save writes them.
 */
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 以子弹飞新手引导数据
/// </summary>
public class StorageGuideData
{
    public ObscuredInt ID;
    public ObscuredInt Value;
    public ObscuredString Key { get; private set; } // KEY
    public ObscuredInt UniqueID { get; private set; } // 唯一ID

    // 设置本地数据
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        string[] array = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        ID = int.Parse(array[0]);
        Value = int.Parse(array[1]);
    }

    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(),
            LocalStorageHelper.ArrayToString(
                ID, //0
                Value //1
                ));
    }
}
