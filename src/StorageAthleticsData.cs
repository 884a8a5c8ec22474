/*
 * Holds one arena record's counters and stores them as seven '&'-joined integers under the
 * preference key Key followed by UniqueID. Load and Save must list the fields in the same order.
 * Save uses whatever key and id were last set by SetKeyAndUniqueID or Load.
 */
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 竞技场中的本地缓存数据
/// </summary>
public class StorageAthleticsData
{
    //匹配类型
    public ObscuredInt MatchType;

    //总击杀数
    public ObscuredInt TotalKill;

    //总胜利场数
    public ObscuredInt TotalVictory;

    //总失败场数
    public ObscuredInt TotalDefeat;

    //总出场场数
    public ObscuredInt TotalBattle;

    //总获取MVP数
    public ObscuredInt TotalMVP;

    //积分
    public ObscuredInt Score;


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
        // The preference key is the model's key plus the record number; for example,
        // "TFire_Athletics" and 2 give "TFire_Athletics2".
        string[] array = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        // Fewer than seven parts throws IndexOutOfRangeException, and a non-numeric part throws
        // FormatException.
        MatchType = int.Parse(array[0]);
        TotalKill = int.Parse(array[1]);
        TotalVictory = int.Parse(array[2]);
        TotalDefeat = int.Parse(array[3]);
        TotalBattle = int.Parse(array[4]);
        TotalMVP = int.Parse(array[5]);
        Score = int.Parse(array[6]);
    }

    public void Save()
    {
        // The field order here is the index order that Load parses.
        ObscuredPrefs.SetString(Key + UniqueID.ToString(),
            LocalStorageHelper.ArrayToString(
                MatchType, //0
                TotalKill, //1
                TotalVictory, //2
                TotalDefeat, //3
                TotalBattle, //4
                TotalMVP, //5
                Score //6
                ));
    }
}
