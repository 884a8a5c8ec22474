/*
 * Holds the player's items in memory, mirrored from a locally stored model. ItemBag maps item id
 * to an ItemData with its count, and ItemEquip lists the same objects sorted by descending id. The
 * first Instance access loads storage and builds both collections. AddItem and UseItem write the
 * stored count and adjust the in-memory objects, and UseItem removes an item from both collections
 * once its count is zero or below.
 */
using System.Collections.Generic;

public class ItemMgr
{
    //道具类型
    public enum ItemType
    {
        All = 1,
    }

    static ItemMgr m_Instance;
    StorageItemModel LocalModel;
    public Dictionary<int, ItemData> ItemBag;
    /// <summary>
    /// Same objects as ItemBag, kept sorted by descending ID so GetEquipItem returns the highest
    /// id.
    /// </summary>
    public List<ItemData> ItemEquip;

    #region 静态实例

    public static ItemMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ItemMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }
    #endregion

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
        LocalModel = LocalStorageMgr.Instance.GetLocalData<StorageItemModel>(GoodsFactory.Types.TFire_Item);
        InitItemBag();
    }
    //初始化背包中道具
    public void InitItemBag()
    {
        ItemBag = new Dictionary<int, ItemData>();
        ItemEquip = new List<ItemData>();
        for (int i = 0, count = LocalModel.Datas.Count; i < count; i++)
        {
            // Stored records with a count of zero or less are skipped, so ItemBag only holds items
            // the player has.
            if (LocalModel.Datas[i].Number > 0)
            {
                ItemData item = new ItemData();
                item.ID = LocalModel.Datas[i].ItemID;
                item.Number = LocalModel.Datas[i].Number;
                item.Init(item.ID);
                ItemBag.Add(LocalModel.Datas[i].ItemID, item);
                AddEquipItem(item);
            }
        }
    }
    public void AddEquipItem(ItemData data)
    {
        ItemEquip.Add(data);
        // Re-sorted after every add; negating CompareTo gives descending order, e.g. ids 3, 7, 5
        // become 7, 5, 3.
        ItemEquip.Sort(delegate(ItemData left, ItemData right) { return -left.ID.CompareTo(right.ID); });
    }
    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="itemID">道具ID</param>
    /// <param name="addNumber">添加数量</param>
    public void AddItem(int itemID, int addNumber)
    {
        DataStatistics.StatisticsItemChange(itemID, addNumber);
        // Storage is updated first; a new item is then read back from storage, so its Number is
        // the stored total rather than addNumber.
        LocalModel.AddLocalData(itemID, addNumber);
        ItemData item = null;
        if (ItemBag.ContainsKey(itemID))
        {
            item = ItemBag[itemID];
            item.Number += addNumber;
        }
        else
        {
            item = new ItemData();
            StorageItemData storage = LocalModel.GetLocalData(itemID);
            item.ID = storage.ItemID;
            item.Number = storage.Number;
            item.Init(item.ID);
            ItemBag.Add(itemID, item);
            AddEquipItem(item);
        }
    }

    public bool IsEquipItem(ItemData data)
    {
        return ItemEquip.Contains(data);
    }

    //获取全部道具
    public List<ActorDataComp> GetTotalByType()
    {
        List<ActorDataComp> itemList = new List<ActorDataComp>();
        for (int i = 0; i < ItemEquip.Count; i++)
        {
            // Items whose config type is TFire_AssistWeapon are left out; order follows ItemEquip,
            // highest id first.
            if (ItemEquip[i].DataConfig.type != (int)GoodsFactory.SpecialType.TFire_AssistWeapon)
            {
                itemList.Add(ItemEquip[i]);
            }
        }
        return itemList;
    }

    //获取装备的道具
    public ItemData GetEquipItem()
    {
        if (ItemEquip != null && ItemEquip.Count > 0)
        {
            return ItemEquip[0];
        }
        return null;
    }
    //是否可以消耗
    public bool CanCostItem(int itemID, int costNumber)
    {
        // False for unknown items; a costNumber of 0 or less returns true for any held item.
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData item = ItemBag[itemID];
            if (item.Number >= costNumber)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="itemID">使用ID</param>
    /// <param name="useNumber">使用数量</param>
    /// <returns>是否使用成功</returns>
    public bool UseItem(int itemID, int useNumber)
    {
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData item = ItemBag[itemID];
            if (item.Number >= useNumber)
            {
                DataStatistics.StatisticsItemChange(itemID, -useNumber);
                item.Number -= useNumber;
                LocalModel.AddLocalData(itemID, -useNumber);
                // At zero or below the item leaves both ItemBag and ItemEquip, matching the load
                // rule that skips empty records.
                if (item.Number <= 0)
                {
                    ItemBag.Remove(itemID);
                    ItemEquip.Remove(item);
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取道具数量
    /// </summary>
    /// <param name="itemID">道具ID</param>
    /// <returns>道具数量</returns>
    public int GetItemNum(int itemID)
    {
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData data = ItemBag[itemID];
            return data.Number;
        }
        return 0;
    }
}

public class ItemData : ActorDataComp
{
    public int ID;
    public int Number;
    public Items DataConfig = null;
    public ItemsUse UseConfig = null;

    public ItemData()
    {
    }

    /// <summary>
    /// Sets the id and loads its Items config row; Number is set separately by ItemMgr.
    /// </summary>
    public void Init(int id)
    {
        ID = id;
        DataConfig = ConfigDataHelper.GetConfigDataById<Items>(Items.tableName, id);
    }

}
