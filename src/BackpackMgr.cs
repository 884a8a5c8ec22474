/*
 * Keeps the backpack screen's state in one lazily created shared instance: the current left tab
 * (guns or items), the current numbered sub-tab and the loaded UIBackpack view. LoadUI starts an
 * asynchronous view load. OnLoadBP then resets the tabs to guns and sub-tab 1 and pushes them to
 * the view, and later tab clicks go through SetBackPackType and SetBackPackSubType. Each data
 * query (equipped entry, list, name, icon, ID, equip check) branches on CurType and forwards to
 * GunMgr or ItemMgr, so CurType decides which manager answers. CloseShop removes the view and
 * shows the main UI again.
 */
using System.Collections.Generic;
using rallario;

public class BackpackMgr
{
    private static BackpackMgr instance;
    /// <summary>
    /// Set by OnLoadBP and cleared by CloseShop. SetBackPackType calls it without a null check, so
    /// a tab switch needs the view to be loaded.
    /// </summary>
    public UIBackpack bp;

    //左Tab 类型
    public enum BackPackType
    {
        Gun = 0,
        Item = 1,
    }
    //默认
    public BackpackMgr.BackPackType CurType = BackPackType.Gun;
    //默认公共武器
    public int CurSubType = 1;

    private System.Action OnLoadFinish;
    /// <summary>
    /// Becomes true at the start of LoadUI and stays true until CloseShop, so a second LoadUI while
    /// loading or open does not load another view.
    /// </summary>
    private bool isExist;

    public static BackpackMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BackpackMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// Number of sub-tabs the view shows for a tab: 5 for guns, 1 for items. It is passed to
    /// bp.SelectType as the third argument.
    /// </summary>
    public int GetTypeCount(BackpackMgr.BackPackType bpType)
    {
        int num = 0;
        switch (bpType)
        {
            case BackpackMgr.BackPackType.Gun:
                num = 5;
                break;
            case BackpackMgr.BackPackType.Item:
                num = 1;
                break;
        }
        return num;
    }

    public void SetBackPackType(string name)
    {
        BackPackType type_tmp = CurType;
        switch (name)
        {
            case "btn_weapon":
                CurType = BackPackType.Gun;
                break;
            case "btn_item":
                CurType = BackPackType.Item;
                break;
        }
        // Clicking the tab already shown, or a button name not listed above, keeps the current
        // sub-tab and does not redraw the view.
        if (type_tmp == CurType)
        {
            return;
        }
        CurSubType = 1;
        bp.SelectType((int)CurType, CurSubType, GetTypeCount(CurType));
    }

    public void SetBackPackSubType(int subType)
    {
        CurSubType = subType;
    }

    /// <summary>
    /// Looks up the equipped entry for a sub-tab. For guns, sub-tabs 1 and 2 both map to gun type
    /// value 1, and higher sub-tabs map to subType - 1 (sub-tab 4 gives value 3). Items ignore
    /// subType.
    /// </summary>
    public ActorDataComp GetEquipData(int subType)
    {
        ActorDataComp data = null;
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                if (subType == 1)
                {
                    data = GunMgr.Instance.GetEquipGunByType((GunMgr.GunType)subType);
                }
                else
                {
                    data = GunMgr.Instance.GetEquipGunByType((GunMgr.GunType)(subType - 1));
                }
                break;
            case BackpackMgr.BackPackType.Item:
                data = ItemMgr.Instance.GetEquipItem();
                break;
        }
        return data;
    }
    public ActorDataComp GetEquipDataByCurSubType()
    {
        return GetEquipData(CurSubType);
    }

    /// <summary>
    /// For guns, sub-tab 1 uses the no-argument GetTotalGunByType overload, while sub-tab n &gt; 1
    /// asks for gun type value n - 1 (sub-tab 3 gives value 2). Returns null if CurType matches no
    /// case.
    /// </summary>
    public List<ActorDataComp> GetDatas(int subType)
    {
        List<ActorDataComp> datas = null;
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                if (subType == 1)
                {
                    datas = GunMgr.Instance.GetTotalGunByType();
                }
                else
                {
                    datas = GunMgr.Instance.GetTotalGunByType((GunMgr.GunType)(subType - 1));
                }
                break;
            case BackpackMgr.BackPackType.Item:
                datas = ItemMgr.Instance.GetTotalByType();
                break;
        }
        return datas;
    }

    /// <summary>
    /// Only the gun tab acts here: ReplaceGun receives an ID such as the one GetDataID returns.
    /// </summary>
    public void Equip(int dataID)
    {
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                GunMgr.Instance.ReplaceGun(dataID);
                break;
            case BackpackMgr.BackPackType.Item:
                break;
        }
    }
    public bool IsEquip(ActorDataComp dataComp)
    {
        bool res = false;
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                res = GunMgr.Instance.IsEquipGun(dataComp as GunData);
                break;
            case BackpackMgr.BackPackType.Item:
                res = ItemMgr.Instance.IsEquipItem(dataComp as ItemData);
                break;
        }
        return res;
    }

    /// <summary>
    /// GetDataName and GetIconName expect dataComp to have the runtime type that matches CurType.
    /// The as cast gives null for any other type, and the member access that follows would then
    /// throw.
    /// </summary>
    public string GetDataName(ActorDataComp dataComp)
    {
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                GunData gunData = dataComp as GunData;
                return gunData.WeaponConfig.weaponName;
            case BackpackMgr.BackPackType.Item:
                ItemData itemData = dataComp as ItemData;
                return itemData.DataConfig.name;
            default:
                return string.Empty;
        }
    }

    public string GetIconName(ActorDataComp dataComp)
    {
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                GunData gunData = dataComp as GunData;
                return gunData.WeaponConfig.weaponPic;
            case BackpackMgr.BackPackType.Item:
                ItemData itemData = dataComp as ItemData;
                return itemData.DataConfig.pic;
            default:
                return string.Empty;
        }

    }

    /// <summary>
    /// Items always report 0. Guns report UniqueID narrowed to int by the cast.
    /// </summary>
    public int GetDataID(ActorDataComp dataComp)
    {
        switch (CurType)
        {
            case BackpackMgr.BackPackType.Gun:
                GunData gunData = dataComp as GunData;
                return (int)(gunData.UniqueID);
            case BackpackMgr.BackPackType.Item:
                return 0;
            default:
                return 0;
        }
    }

    public void CloseShop()
    {
        if (bp != null)
        {
            bp.Close(20f);
            bp = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }

    /// <summary>
    /// The callback is stored even when a view already exists, but only OnLoadBP runs it. A call
    /// made after loading has finished therefore does not invoke it, and a call made during loading
    /// replaces the callback that the pending load will run.
    /// </summary>
    public void LoadUI(System.Action finish)
    {
        OnLoadFinish = finish;
        if (isExist)
            return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Weapon", OnLoadBP);
    }

    private void OnLoadBP(UIBase obj)
    {
        bp = obj as UIBackpack;
        // Every fresh view starts on the gun tab, sub-tab 1, whatever tab was current before
        // closing.
        CurType = BackpackMgr.BackPackType.Gun;
        CurSubType = 1;
        bp.SelectType((int)CurType, CurSubType, GetTypeCount(CurType));
        if (OnLoadFinish != null)
            OnLoadFinish();
    }
}
