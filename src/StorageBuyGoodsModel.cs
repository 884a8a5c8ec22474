/*
 * Tracks purchase counts per goods id. The record count is stored under the model's key, and each
 * record is stored under that key plus its number starting from 1. AddLocalData either raises an
 * existing record's count or appends a new record with the next number. It then saves the record
 * and, for a new record, also the count.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 物品已购列表
/// </summary>
public class StorageBuyGoodsModel : StorageModel
{
    public ObscuredInt SaveCount; // 存储数量
    public List<StorageBuyGoodsData> Datas = new List<StorageBuyGoodsData>();
    public override void Load(string key)
    {
        IsLoad = true;
        SaveKey = key;
        // Record numbers start at 1, so loop index i reads record i + 1.
        SaveCount = ObscuredPrefs.GetInt(SaveKey); // 获取时需要+1
        for (int i = 0; i < SaveCount; i++)
        {
            StorageBuyGoodsData temp = new StorageBuyGoodsData();
            temp.Load(SaveKey, i + 1);
            Datas.Add(temp);
        }
    }

    public override void Save()
    {
        ObscuredPrefs.SetInt(SaveKey, Datas.Count);
    }

    //添加本地数据
    public StorageBuyGoodsData AddLocalData(ObscuredInt goodsID,ObscuredInt addCount)
    {
        //判断是否有购买过，如果有则添加购买次数，否则添加新的数据
        var storage = GetLocalData(goodsID);
        if (storage == null)//未购买过
        {
            // The new record takes the next number. With records 1 and 2 on file, buying a new
            // good makes SaveCount 3, writes the record under the key plus "3" and stores a count
            // of 3.
            SaveCount = SaveCount + 1;
            storage = new StorageBuyGoodsData();
            storage.SetKeyAndUniqueID(SaveKey, SaveCount);
            storage.GoodsID = goodsID;
            storage.BuyCount = addCount;
            Datas.Add(storage);
            // The count is rewritten only when a record is added; raising an existing count leaves
            // it unchanged.
            Save();
        }
        else//已购买过
        {
            storage.BuyCount += addCount;
        }
        // Writes the record in both branches, so the new BuyCount is persisted.
        storage.Save();
        return storage;
    }

    //通过物品ID获取本地数据
    public StorageBuyGoodsData GetLocalData(ObscuredInt goodsID)
    {
        StorageBuyGoodsData resultData = null;
        for (int i = 0; i < Datas.Count; i++)
        {
            // The last matching record wins; null means the good has never been bought.
            if (Datas[i].GoodsID == goodsID)
            {
                resultData = Datas[i];
            }
        }
        return resultData;
    }
}
