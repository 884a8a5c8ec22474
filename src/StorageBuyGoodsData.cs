/*
 * Holds how many times one goods id has been bought and stores the pair as "GoodsID&BuyCount"
 * under Key followed by UniqueID. Load parses the two parts in that same order.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 物品购买存储数据
/// </summary>
public class StorageBuyGoodsData
{
    public ObscuredInt GoodsID; // 物品ID
    public ObscuredInt BuyCount; // 已经购买次数

    // 用于存储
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
        GoodsID = int.Parse(array[0]);
        BuyCount = int.Parse(array[1]);
    }

    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(),
            LocalStorageHelper.ArrayToString(
                GoodsID, //0
                BuyCount //1
                ));
    }
}
