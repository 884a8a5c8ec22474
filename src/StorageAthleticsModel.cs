/*
 * Keeps one arena record per match mode. The record count is stored under the model's key, and
 * each record is stored under that key plus its number starting from 1. On a first load with no
 * count, it creates and saves one zeroed record for each of modes 1 and 2; later loads read
 * records 1 through the count back. Save writes only the count, so changes to a record's counters
 * need that record's own Save.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageAthleticsModel : StorageModel
{
    public enum AthleticsMode
    {
        //计分模式
        ScoreMode = 1,

        //团队模式
        TeamMode = 2
    }

    public ObscuredInt SaveCount; // 存储数量
    public List<StorageAthleticsData> Datas = new List<StorageAthleticsData>();

    //创建本地缓存数据
    private StorageAthleticsData CreateLocalData(ObscuredInt matchType)
    {
        var temp = new StorageAthleticsData();
        // The mode value also serves as the record number, so modes 1 and 2 land in slots 1 and 2,
        // which Load later reads back as i + 1.
        temp.SetKeyAndUniqueID(SaveKey, matchType);
        temp.MatchType = matchType;
        temp.TotalKill = 0;
        temp.TotalVictory = 0;
        temp.TotalDefeat = 0;
        temp.TotalBattle = 0;
        temp.TotalMVP = 0;
        temp.Score = 0;
        // The record is persisted at once, so it exists before the count is written.
        temp.Save();
        return temp;
    }

    public override void Load(string key)
    {
        IsLoad = true;
        Datas.Clear();
        SaveKey = key;
        // Record numbers start at 1, so loop index i reads record i + 1.
        SaveCount = ObscuredPrefs.GetInt(SaveKey); // 获取时需要+1
        // A count of 0 or less means there is no saved arena data, so the two defaults are created
        // and a count of 2 is written.
        if (SaveCount <= 0)
        {
            //初始化
            Datas.Add(CreateLocalData(1));
            Datas.Add(CreateLocalData(2));
            Save();
        }
        else
        {
            for (int i = 0; i < SaveCount; i++)
            {
                var temp = new StorageAthleticsData();
                temp.Load(SaveKey, i + 1);
                Datas.Add(temp);
            }
        }
    }

    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }

    //通过模式类型获取本地数据
    public StorageAthleticsData GetLocalData(AthleticsMode modeType)
    {
        StorageAthleticsData resultData = null;
        for (int i = 0; i < Datas.Count; i++)
        {
            // The last record with the matching mode wins; the result is null when none matches.
            if (Datas[i].MatchType == (int)modeType)
            {
                resultData = Datas[i];
            }
        }
        return resultData;
    }
}
