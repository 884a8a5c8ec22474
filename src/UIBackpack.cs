/*
 * Runs a backpack screen with category tabs, sub-category tabs, a scrolling list of owned entries
 * and a 3D preview figure. Awake finds the child widgets, computes the combat label and builds the
 * preview player. The left toggles pass their object names to BackpackMgr. SelectType reuses or
 * clones sub-category tabs, then loads that sub-category's data from BackpackMgr into pooled rows.
 * The curBagItem field carries the highlighted row between Show, Dress and each list rebuild, so
 * the old toggle is turned off before a new one is lit.
 */
using System.Collections.Generic;
using UnityEngine;
using rallario;

/// <summary>
/// 背包界面
/// </summary>
public class UIBackpack : UIBase
{
    public UITop uiTop;
    /// <summary>
    /// Captions for category 0, read as gunTxt[i - 1] for tab numbers 1 to subTypeCount, so that
    /// count cannot exceed the five entries here.
    /// </summary>
    private string[] gunTxt = { "全部", "突击型", "重装型", "科幻型", "狙击型" };
    /// <summary>
    /// Captions for every nonzero category; with a single entry, only a subTypeCount of one stays
    /// in range.
    /// </summary>
    private string[] itemTxt = { "全部" };

    private WeaponInfo weaponInfo;
    private BagWeapons bagWeapons;
    private GameObject roleInfo;
    private GameObject btns;
    private GameObject scrollBG;

    private UIGrid gridSubType;
    private UIGrid gridDown;
    /// <summary>
    /// Template tab that is cloned under gridSubType when SelectType needs more tabs than the pool
    /// holds.
    /// </summary>
    private UISubtypeItem subTpyeItem;
    /// <summary>
    /// Template list row that is cloned under gridDown when a sub-category has more entries than
    /// the pool holds.
    /// </summary>
    private UIBagItem bagItem;

    /// <summary>
    /// Pool of tabs that only grows; unused tabs are hidden, and position i holds the tab for
    /// sub-category i + 1.
    /// </summary>
    private List<UISubtypeItem> subTypeList;
    /// <summary>
    /// Pool of list rows that only grows; row i shows dataCompList[i], and rows past the current
    /// count are hidden.
    /// </summary>
    private List<UIBagItem> itemList;
    /// <summary>
    /// Row whose toggle is currently lit, or null when none is.
    /// </summary>
    private UIBagItem curBagItem;
    /// <summary>
    /// Entries of the selected sub-category, index-aligned with itemList.
    /// </summary>
    private List<ActorDataComp> dataCompList;
    private UIToggle[] BagType;

    //演示列表
    private UIPlayer curPlayer;
    private GameObject heroParent;
    private UILabel combat;
    /// <summary>
    /// Zero-based copy of the current sub-category, passed to bagWeapons.RefreshUI.
    /// </summary>
    private int tempType;

    public UIBackpack() : base() { }

    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComp()
    {
        // These paths must match the prefab hierarchy, because Transform.Find returns null for a
        // missing child and the following .gameObject would throw.
        roleInfo = transform.Find("role_info").gameObject;
        btns = transform.Find("btns_left").gameObject;
        scrollBG = transform.Find("downBG").gameObject;
        weaponInfo = transform.Find("weapon_info").GetComponent<WeaponInfo>();
        bagWeapons = transform.Find("show_item").GetComponent<BagWeapons>();
        gridSubType = UIHelper.SubComponentGet<UIGrid>(transform, "up_grid");
        gridDown = UIHelper.SubComponentGet<UIGrid>(transform, "down_scrollview/down_grid");

        subTpyeItem = UIHelper.SubComponentGet<UISubtypeItem>(transform, "up_grid/sub_item");
        bagItem = UIHelper.SubComponentGet<UIBagItem>(transform, "down_scrollview/down_grid/type_item");
        BagType = transform.Find("btns_left").GetComponentsInChildren<UIToggle>();
        combat = transform.Find("fight/Sprite/Label").GetComponent<UILabel>();

        // The shown combat is the equipped role's combat plus the equipped weapon's combat; Dress
        // recomputes it after equipping.
        combat.text = (RoleMgr.Instance.GetEquipRole().GetCombat() + GunMgr.Instance.GetEquipWeaponCombat()).ToString();

        for (int i = 0; i < BagType.Length; i++)
        {
            // Each toggle reports its own GameObject, whose name OnToggleType uses as the category
            // key.
            UIHelper.AddClickCallbackSelf(BagType[i].transform, OnToggleType);
        }
        BagType[0].Set(true, true);


        subTypeList = new List<UISubtypeItem>();
        itemList = new List<UIBagItem>();

        heroParent = UIHelper.Child(transform, "panel_charactor").gameObject;
        curPlayer = new UIPlayer();
        PlayerDataComp playerData = DataCenter.Instance.GetPlayerDataComp();
        curPlayer.Initialize(playerData.GetConfigID(), heroParent, playerData, 350);
        // The preview starts out holding the model of the equipped gun of type Regula.
        curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);
    }

    private void OnToggleType(GameObject go)
    {
        // The toggle object's name is the category identifier, so renaming a toggle in the prefab
        // changes what BackpackMgr receives.
        BackpackMgr.Instance.SetBackPackType(go.name);
    }

    /// <summary>
    /// 设置小类
    /// </summary>
    /// <param name="subTypeCount"></param>
    public void SelectType(int bpType, int subType, int subTypeCount)
    {
        //创建列表
        for (int i = 1; i <= subTypeCount; i++)
        {
            // Tab numbers start at 1, and CreateSubTypeItem writes that number into the tab's name
            // for OnToggleSubType to parse.
            if (bpType == 0)
            {
                CreateSubTypeItem(i, gunTxt[i - 1], OnToggleSubType);
            }
            else
            {
                CreateSubTypeItem(i, itemTxt[i - 1], OnToggleSubType);
            }

        }
        //影藏多余组件
        for (int i = subTypeCount; i < subTypeList.Count; i++)
        {
            // Tabs left over from a larger earlier category are hidden rather than destroyed; for
            // example, with 5 pooled tabs and a count of 1, positions 1 to 4 are hidden.
            subTypeList[i].gameObject.SetActive(false);
        }
        //非当前枪枪类型下拉框高亮显示取消
        subTypeList[subType - 1].Set(true);
        // subType is 1-based; every tab except position subType - 1 is cleared, hidden ones
        // included, so only one stays highlighted.
        for (int i = 0; i < subTypeList.Count; i++)
        {
            if (i != subType - 1)
                subTypeList[i].Set(false);
        }
        // Calling the handler directly loads the selected sub-category's list without waiting for
        // a click.
        OnToggleSubType(subTypeList[subType - 1].gameObject);
    }

    /// <summary>
    /// 切换类别
    /// </summary>
    /// <param name="go"></param>
    public void OnToggleSubType(GameObject go)
    {
        // The tab's name holds its 1-based sub-category number, set in CreateSubTypeItem.
        int index = int.Parse(go.name);
        BackpackMgr.Instance.SetBackPackSubType(index);
        // dataCompList must be replaced before CreateDownItem, which reads it by position.
        dataCompList = BackpackMgr.Instance.GetDatas(index);
        CreateDownItem(dataCompList.Count);
    }

    /// <summary>
    /// 创建物品类别
    /// </summary>
    /// <param name="index"></param>
    /// <param name="name"></param>
    private void CreateSubTypeItem(int index, string name, UIEventListener.VoidDelegate callback)
    {

        int count = subTypeList.Count;
        UISubtypeItem item = null;
        // Tab number 1 maps to pool position 0. Because SelectType asks for numbers in ascending
        // order, a clone is only made when the number is one past the pool's end, so the pool
        // stays aligned.
        if (index - 1 < count)
        {
            item = subTypeList[index - 1];
        }
        else
        {
            GameObject go = NGUITools.AddChild(gridSubType.gameObject, subTpyeItem.gameObject);
            item = UnGfx.GetSafeComponent<UISubtypeItem>(go);
            subTypeList.Add(item);
        }

        // A reused tab may have been hidden by an earlier SelectType call, so it is reactivated
        // and relabelled each time.
        item.gameObject.SetActive(true);
        item.SetClick(callback);
        item.name = index.ToString();
        item.SetName(name);
    }

    /// <summary>
    /// 创建下方item
    /// </summary>
    /// <param name="count"></param>
    private void CreateDownItem(int count)
    {
        // Only the shortfall is cloned; with 3 pooled rows and count 5, two clones are added, and
        // with count 2 the value is -1 and nothing is added.
        int tempCount = count - itemList.Count;
        for (int i = 0; i < tempCount; i++)
        {
            GameObject go = NGUITools.AddChild(gridDown.gameObject, bagItem.gameObject);
            UIBagItem item = UnGfx.GetSafeComponent<UIBagItem>(go);
            itemList.Add(item);
        }
        for (int i = 0; i < count; i++)
        {
            itemList[i].gameObject.SetActive(true);
            // The row's name becomes its data ID as text; Dress parses it from the button's
            // parent, and the gun branch below compares it with UniqueID.
            itemList[i].name = BackpackMgr.Instance.GetDataID(dataCompList[i]).ToString();
            itemList[i].SetData(dataCompList[i]);
            itemList[i].SetDressClick(Dress);
            itemList[i].SetShowClick(Show);
        }
        for (int i = count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }
        // The grid is repositioned after rows are shown or hidden, and the scroll view on the
        // grid's parent is reset to its start.
        gridDown.Reposition();
        gridDown.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        //如果装备栏不点装备
        if (BackpackMgr.Instance.CurType != BackpackMgr.BackPackType.Gun)
        {
            // Non-gun categories immediately show the first row's details.
            Show(itemList[0].gameObject);
        }
        else
        {
            // For guns, any previous highlight is cleared and the row matching the equipped gun of
            // this sub-category is looked up by name; if nothing matches, no row stays lit.
            if (curBagItem != null)
            {
                curBagItem.GetComponent<UIToggle>().Set(false, true);
                curBagItem = null;
            }
            GunData data = BackpackMgr.Instance.GetEquipDataByCurSubType() as GunData;
            if (data != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (data.UniqueID == int.Parse(itemList[i].name))
                    {
                        curBagItem = itemList[i];
                        break;
                    }
                }
            }

            // The gun list view shows the weapon panel and hides the item info panel.
            bagWeapons.gameObject.SetActive(true);
            roleInfo.SetActive(false);
            if (curBagItem != null)
            {
                curBagItem.GetComponent<UIToggle>().Set(true, true);
            }
        }
    }

    /// <summary>
    /// 展示item
    /// </summary>
    /// <param name="go"></param>
    private void Show(GameObject go)
    {
        // The previous row's toggle is switched off first, so only one row stays lit.
        if (curBagItem != null)
        {
            curBagItem.GetComponent<UIToggle>().Set(false, true);
        }

        curBagItem = go.GetComponent<UIBagItem>();
        curBagItem.GetComponent<UIToggle>().Set(true, true);

        if (BackpackMgr.Instance.CurType == BackpackMgr.BackPackType.Gun)
        {
            // For guns, the detail panel opens and SetSomeUIState(false) hides the tabs, list and
            // side buttons; the preview also switches to the selected gun's model.
            weaponInfo.gameObject.SetActive(true);
            SetSomeUIState(false);
            GunData curData = curBagItem.Data as GunData;
            weaponInfo.SetGunData(curData);
            ShowModel(curBagItem.Data);
        }
        else
        {
            // The as cast yields null when the row's data is not an ItemData, and that case takes
            // the branch that hides the icon and clears the text.
            ItemData curData = curBagItem.Data as ItemData;
            bagWeapons.gameObject.SetActive(false);
            roleInfo.SetActive(true);
            // The equipped marker follows BackpackMgr.IsEquip for the shown entry.
            roleInfo.transform.Find("showbg/equipped").gameObject.SetActive(BackpackMgr.Instance.IsEquip(curBagItem.Data));
            roleInfo.transform.Find("title/Label").GetComponent<UILabel>().text = "道具信息";
            if (curData != null)
            {
                roleInfo.transform.Find("infobg/describe").GetComponent<UILabel>().text = curData.DataConfig.describe;
                UIHelper.SetTexture(roleInfo.transform.Find("showbg/txt_player").GetComponent<UITexture>(), BackpackMgr.Instance.GetIconName(curBagItem.Data),true);

            }
            else
            {
                roleInfo.transform.Find("showbg/txt_player").gameObject.SetActive(false);
                roleInfo.transform.Find("showbg/equipped").gameObject.SetActive(false);
                roleInfo.transform.Find("infobg/describe").GetComponent<UILabel>().text = string.Empty;
            }

            // Every child of infobg except describe is hidden, so the item view shows only the
            // description text.
            for (int i = 0; i < roleInfo.transform.Find("infobg").childCount; i++)
            {
                if (roleInfo.transform.Find("infobg").GetChild(i).name != "describe")
                {
                    roleInfo.transform.Find("infobg").GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 装备
    /// </summary>
    /// <param name="go"></param>
    public void Dress(GameObject go)
    {
        if (curBagItem != null)
        {
            // go is the dress button inside a row; the row is its parent, and the row's name is
            // the data ID written in CreateDownItem.
            curBagItem.GetComponent<UIToggle>().Set(false, true);
        }
        BackpackMgr.Instance.Equip(int.Parse(go.transform.parent.name));
        curBagItem = go.transform.parent.GetComponent<UIBagItem>();
        curBagItem.SetDressState(true);
        curBagItem.GetComponent<UIToggle>().Set(true, true);

        //设置其他item装备状态
        for (int i = 0; i < itemList.Count; i++)
        {
            // Only rows of the same weapon type lose their dressed mark; rows of other types keep
            // their own state.
            if (itemList[i].GetCurWeaponType() == curBagItem.GetCurWeaponType() && itemList[i].name != curBagItem.name)
            {
                itemList[i].SetDressState(false);
            }
        }

        // CurSubType is 1-based, so subtracting one gives the zero-based index that Start also
        // uses when it passes 0.
        tempType = BackpackMgr.Instance.CurSubType - 1;
        bagWeapons.RefreshUI(tempType);
        combat.text = (RoleMgr.Instance.GetEquipRole().GetCombat() + GunMgr.Instance.GetEquipWeaponCombat()).ToString();
        ShowModel(curBagItem.Data);
    }

    /// <summary>
    /// 设置配件装备时应该影藏的部分
    /// </summary>
    public void SetSomeUIState(bool isBool)
    {
        // Passing false hides every part of the list view while the detail panel is open; passing
        // true brings them back.
        btns.SetActive(isBool);
        scrollBG.SetActive(isBool);
        gridDown.transform.parent.gameObject.SetActive(isBool);
        gridSubType.gameObject.SetActive(isBool);
        bagWeapons.gameObject.SetActive(isBool);
    }

    /// <summary>
    /// 当前展示的ITEM
    /// </summary>
    /// <returns></returns>
    public UIBagItem GetCurBagItem()
    {
        return curBagItem;
    }

    /// <summary>
    /// 展示指定模型
    /// </summary>
    private void ShowModel(ActorDataComp dataComp)
    {
        // Only player data changes the figure and only gun data changes the held weapon; other
        // data types leave the preview unchanged.
        if (dataComp is PlayerDataComp)
        {
            PlayerDataComp playData = dataComp as PlayerDataComp;
            curPlayer.ChangePlayer(playData.GetConfigID(), heroParent.transform, playData, 350);
        }
        else if (dataComp is GunData)
        {
            GunData gunData = dataComp as GunData;
            curPlayer.ChangeGun(gunData.WeaponConfig.weaponModel);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Widget lookups happen in Awake so that they are ready before Start and before any
        // external call such as SelectType.
        InitComp();
    }

    protected override void Start()
    {
        base.Start();

        uiTop.RefreshGold(CurrencyMgr.Instance.Gold);
        uiTop.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        uiTop.SetReturn(Return);
        bagWeapons.RefreshUI(0);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void Return()
    {
        // The preview player is torn down before BackpackMgr closes the screen.
        curPlayer.UnInitialize();
        BackpackMgr.Instance.CloseShop();
    }
}
