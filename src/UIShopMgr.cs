/*
 * Runs the shop panel: it loads the prefab, shows a row of subtype tabs for the chosen category
 * and the sale items that match, and wires the category and buy buttons. Init reads all shop rows
 * once into allSellShop, and each display filters them by category and subtype into sellList. Tab
 * and item widgets are pooled in uiSubItemList and uiShopItemList and reused by index, with
 * surplus ones hidden. ShowUI adds the button handlers and HideUI removes them; HideUI must run
 * while uishop is still set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class UIShopMgr
{
    private static UIShopMgr instance;

    public static UIShopMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIShopMgr();
                // Init runs only here, on first access; instance is never cleared in this class,
                // so allSellShop keeps the rows read the first time.
                instance.Init();
            }
            return instance;
        }
    }

    //页面父类型  1.角色 2.枪 3.道具 4.金币 5.钻石 6.礼包
    enum ShopType
    {
        /// <summary>
        /// These values are compared against Shop.type through an int cast, so the numbering must
        /// match the table's type column.
        /// </summary>
        Null=0,Role,Gun,Item,Gold,Diamond,Gift
    }
    /// <summary>
    /// Set by LoadUI and invoked once the prefab has loaded.
    /// </summary>
    System.Action OnLoadFinish;

    bool isExist;                       //是否UIShopMgr已经存在
    UIShop uishop;                      //UIShop商店面板

    string[] roleTxt = new string[] { "全部", "男", "女" };
    string[] gunTxt = new string[] { "全部", "突击型", "重装型", "科幻型", "狙击型" };
    string[] itemTxt = new string[] { "全部"};

    List<Shop> allSellShop;             //已经上架商品的列表
    List<Shop> sellList;                //子类型的上架商品列表（类型+子类型作为索引找到）

    ShopType curShopType;
    /// <summary>
    /// Also the index of the highlighted tab in uiSubItemList and, when not 0, the Shop.shopType
    /// value to filter by.
    /// </summary>
    int curShopSubType;                 //即将显示的子类型编号（UI显示上次默认上次的编号）

    List<UIShopItem> uiShopItemList;     //上架商品UI列表
    List<UISubtypeItem> uiSubItemList;   //子类型的UI列表

    public void Init()
    {
        //获取已经上架商品列表
        allSellShop = ConfigDataHelper.Query<Shop>("select * from " + Shop.tableName);
        sellList = new List<Shop>();
    }
    /// <summary>
    /// 加载Ui预设体
    /// </summary>
    public void LoadUI(Action finish)
    {
        // Stored before the isExist check, so a repeated call while the shop is open replaces the
        // callback without loading again; it fires only from OnLoadShop.
        OnLoadFinish = finish;
        if (isExist) return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Shop", OnLoadShop);
    }

    void OnLoadShop(UIBase obj)
    {
        uishop = (obj) as UIShop;
		uishop.uiTop.SetReturn (() => ReturnMain());
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
        Messenger.Broadcast<string>("MSG_LOAD_SHOP_FINISH", "MSG_LOAD_SHOP_FINISH");
        // Sends the current level id as a string with the push request before the panel content is
        // built.
        SdkSys.Instance.RequestPush("shopPush", LevelSys.Instance.GetCurLevelID().ToString());
		// ShowUI reads uishop, so it runs after the cast above.
		ShowUI();
    }

    //释放自己，不返回
    private void CloseSelf() {
        // Handlers are removed first because HideUI reads uishop's buttons, which are gone once
        // uishop is nulled below.
        HideUI();
        if(uishop != null)
        {
            uishop.Close(20);
            uishop = null;
        }
        isExist = false;
    }

    //释放自己，并返回主界面
    public void ReturnMain()
    {
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }

    //显示商店承载页面
    private void ShowUI()
    {
        uishop.uiTop.InitData();
        // The pools are rebuilt on every open, so widgets from an earlier panel are not reused.
        uiShopItemList = new List<UIShopItem>();
        uiSubItemList = new List<UISubtypeItem>();
        // The shop opens on the gift category with subtype 0, and the gift button is toggled on to
        // match the view drawn next.
        curShopType = ShopType.Gift;
        curShopSubType = 0;
        uishop.tr_btnGift.Set(true, true);
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
        //存在则添加
        UIEventListener.Get(uishop.tr_btnRole.gameObject).onClick += ShowRoleShop;
        UIEventListener.Get(uishop.tr_btnWeapon.gameObject).onClick += ShowGunShop;
        UIEventListener.Get(uishop.tr_btnItem.gameObject).onClick += ShowItemShop;
        UIEventListener.Get(uishop.tr_btnDiamond.gameObject).onClick += ShowDiamondShop;
        UIEventListener.Get(uishop.tr_btnGold.gameObject).onClick += ShowGoldShop;
        UIEventListener.Get(uishop.tr_btnGift.gameObject).onClick += ShowGiftShop;
        // Rebuilds the current view whenever data changes, for example after a purchase.
        Messenger.AddListener("MSG_DATA_UPDATE", OnDataUpdate);
    }

    private void HideUI()
    {
        //存在则移除
        UIEventListener.Get(uishop.tr_btnRole.gameObject).onClick -= ShowRoleShop;
        UIEventListener.Get(uishop.tr_btnWeapon.gameObject).onClick -= ShowGunShop;
        UIEventListener.Get(uishop.tr_btnItem.gameObject).onClick -= ShowItemShop;
        UIEventListener.Get(uishop.tr_btnDiamond.gameObject).onClick -= ShowDiamondShop;
        UIEventListener.Get(uishop.tr_btnGold.gameObject).onClick -= ShowGoldShop;
        UIEventListener.Get(uishop.tr_btnGift.gameObject).onClick -= ShowGiftShop;
        Messenger.RemoveListener("MSG_DATA_UPDATE", OnDataUpdate);
    }

    //切换购买后刷新显示
    void OnDataUpdate()
    {
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }

    //角色子类型从0开始编号
    private void ShowRoleShop(GameObject go)
    {
        // Every category switch resets to subtype 0, the first tab, which every named category
        // has.
        curShopType = ShopType.Role;
        curShopSubType = 0;
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }
    //枪子类型  1 2 3 4
    private void ShowGunShop(GameObject go)
    {
        curShopType = ShopType.Gun;
        curShopSubType = 0;
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }
    //道具子类型  1
    private void ShowItemShop(GameObject go)
    {
        curShopType = ShopType.Item;
        curShopSubType = 0;
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }
    //钻石子类型   1
    private void ShowDiamondShop(GameObject go)
    {
        curShopType = ShopType.Diamond;
        curShopSubType = 0;
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }
    //金币子类型 1
    private void ShowGoldShop(GameObject go)
    {
        curShopType = ShopType.Gold;
        curShopSubType = 0;
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }
    //礼包    子类型
    private void ShowGiftShop(GameObject go)
    {
        curShopType = ShopType.Gift;
        curShopSubType = 0;
        ShowSubTypeListView(curShopType);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }

    /// <summary>
    /// 创建或者启用UI子类型列表成员 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    void CreateSubItems(int index,string name, UIEventListener.VoidDelegate callback)
    {
        int count = uiSubItemList.Count;
        UISubtypeItem item = null;
        // An index below the pool size reuses an existing tab; otherwise uishop creates one and it
        // is appended, so each tab's index equals its list position.
        if (index < count)
        {
            item = uiSubItemList[index];
        }
        else
        {
            item = uishop.CreateSubItem(index);
            uiSubItemList.Add(item);
        }
        item.gameObject.SetActive(true);
        item.SetClick(callback);
        // OnClickSubType parses this name back into curShopSubType.
        item.gameObject.name = index.ToString();
        item.SetName(name);
        // Every tab is cleared here, and ShowSubTypeListView highlights the current one
        // afterwards.
        item.Set(false);
    }
    /// <summary>
    /// 显示子类型列表
    /// </summary>
    /// <param name="subType"></param>
    void ShowSubTypeListView(ShopType subType)
    {
        int itemCount = 0;
        switch (subType)
        {
            case ShopType.Role:
                itemCount = roleTxt.Length;
                for (int i = 0; i < roleTxt.Length; i++)
                {
                    CreateSubItems(i, roleTxt[i], OnClickSubType);
                }
                break;
            case ShopType.Gun:
                itemCount = gunTxt.Length;
                for (int i = 0; i < gunTxt.Length; i++)
                {
                    CreateSubItems(i, gunTxt[i], OnClickSubType);
                }
                break;
            case ShopType.Item:
            // Item, gold, diamond and gift share the one-entry label array, so they show a single
            // tab; Null matches no case, so itemCount stays 0.
            case ShopType.Gold:
            case ShopType.Diamond:
            case ShopType.Gift:
                itemCount = itemTxt.Length;
                for (int i = 0; i < itemTxt.Length; i++)
                {
                    CreateSubItems(i, itemTxt[i], OnClickSubType);
                }
                break;
        }
        // Tabs past this category's count stay pooled but hidden; after gun's 5 tabs, role shows 3
        // and hides indexes 3 and 4.
        for (int i = itemCount; i < uiSubItemList.Count; i++)
        {
            uiSubItemList[i].gameObject.SetActive(false);
        }
        // Each named category creates at least one tab above, so index 0 always exists here.
        uiSubItemList[curShopSubType].Set(true);
        uishop.gridSubType.Reposition();
    }
    //子类型被选中,显示对应页面
    private void OnClickSubType(GameObject go)
    {
        curShopSubType = int.Parse(go.name);
        ShowSubTypeSellGoods(curShopType, curShopSubType);
    }
    /// <summary>
    /// 生成或启用上架商品UIItem
    /// </summary>
    /// <param name="index"></param>
    /// <param name="data"></param>
    void CreateSellGood(int index,Shop data)
    {
        int count = uiShopItemList.Count;
        UIShopItem item = null;
        if (index < count)
        {
            item = uiShopItemList[index];
            item.gameObject.SetActive(true);
            // The third argument is true when data.price is 0 or more; CanBuy asks BuyMgr.
            item.UpdateItem(data, CanBuy(data.goodsId), (data.price > -1));
        }
        else
        {
            item = uishop.CreateShopItem(data, CanBuy(data.goodsId), (data.price > -1));
            uiShopItemList.Add(item);
        }
        //添加按键购买监听
        UIEventListener.Get(item.btnBuy.gameObject).onClick = (GameObject go) =>
        {
            //数据统计，购买点是商店
            DataStatistics.buyPointType = BuyPointType.Shop;
            BuyMgr.Instance.Push(data.goodsId);
        };
    }
    /// <summary>
    /// 通过类型和子类型组装上架商品列表
    /// </summary>
    /// <param name="type"></param>
    /// <param name="subType"></param>
    /// <returns></returns>
    private List<Shop> GetSubIndexSellList(ShopType type,int subType)
    {
        // Returns the shared sellList field, which is refilled on each call, so a caller must
        // finish with it before the next call.
        sellList.Clear();
        for (int i = 0; i < allSellShop.Count; i++)
        {
            if (allSellShop[i].type == (int)type)
            {
                sellList.Add(allSellShop[i]);
            }
        }
        // Subtype 0 keeps every item of the category; any other value keeps only rows whose
        // shopType equals it, so gun subtype 2 keeps gun rows with shopType 2.
        if (subType != 0)
        {
            // Walks backwards so RemoveAt does not shift rows that are still unvisited and skip
            // one.
            for (int i = sellList.Count - 1; i >= 0; i--)
            {
                if (sellList[i].shopType != subType)
                {
                    sellList.RemoveAt(i);
                }
            }
        }
        return sellList;
    }

    /// <summary>
    /// 显示上架商品列表，并且多余的禁用
    /// </summary>
    /// <param name="curShopType"></param>
    /// <param name="subIndex"></param>
	void ShowSubTypeSellGoods(ShopType curShopType, int subIndex)
    {
        // The parameter shadows the field of the same name, and callers pass that field.
        List<Shop> showSellList = GetSubIndexSellList(curShopType, subIndex);
        int dataCount = showSellList.Count;

        for (int i = 0; i < dataCount; i++)
        {
            CreateSellGood(i, showSellList[i]);
        }
        // Pooled items past the data count are hidden: with 8 pooled and 3 matches, indexes 3 to 7
        // are hidden.
        for (int i = dataCount; i < uiShopItemList.Count; i++)
        {
            uiShopItemList[i].gameObject.SetActive(false);
        }
        // Scrolls back to the start after the item set changes, then lays the grid out again.
        uishop.gridScrollView.ResetPosition();
        uishop.gridDown.Reposition();

    }
    /// <summary>
    /// 是否解锁和能否购买商品
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    private bool CanBuy(int goodsID) {
        return BuyMgr.Instance.CanBuyGoods(goodsID);
    }
}
