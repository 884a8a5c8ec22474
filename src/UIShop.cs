/*
 * Shop window that finds its category toggles, subtype grid and scrolling item grid in Awake, and
 * offers two factory methods that clone templates into those grids.
 */
using UnityEngine;

/// <summary>
/// 商城UI
/// </summary>
public class UIShop : UIBase
{
    UIShopMode mode;
    public UITop uiTop;

    public UIToggle tr_btnRole, tr_btnWeapon, tr_btnItem, tr_btnGold, tr_btnDiamond, tr_btnGift;

    public UIGrid gridSubType, gridDown;
    public UIScrollView gridScrollView;
    /// <summary>
    /// Both templates are children of the grids they are cloned into.
    /// </summary>
    public Transform btnSubTypeItem, itemToggle;
    void InitComp()
    {
        gridSubType = transform.Find("grid").GetComponent<UIGrid>();
        gridDown = transform.Find("right_tab/scroll/Grid").GetComponent<UIGrid>();
        gridScrollView = transform.Find("right_tab/scroll").GetComponent<UIScrollView>();
        btnSubTypeItem = transform.Find("grid/item");
        itemToggle = transform.Find("right_tab/scroll/Grid/weaponItem");
        tr_btnRole = transform.Find("left_tool/btn_role").GetComponent<UIToggle>();
        tr_btnWeapon = transform.Find("left_tool/btn_weapon").GetComponent<UIToggle>();
        tr_btnItem = transform.Find("left_tool/btn_item").GetComponent<UIToggle>();
        tr_btnGold = transform.Find("left_tool/btn_gold").GetComponent<UIToggle>();
        tr_btnDiamond = transform.Find("left_tool/btn_diamond").GetComponent<UIToggle>();
        tr_btnGift = transform.Find("left_tool/btn_gift").GetComponent<UIToggle>();
    }

    void Awake()
    {
        base.Awake();
        InitComp();
    }



    public UIShopItem CreateShopItem(Shop ShopData, bool canBuy, bool havePrice)
    {
        // Clones the item template into the scrolling grid, activates it and fills it from the
        // shop record and the two flags.
        GameObject go = NGUITools.AddChild(gridDown.gameObject, itemToggle.gameObject);
        go.SetActive(true);
        UIShopItem item = go.GetComponent<UIShopItem>();
        item.UpdateItem(ShopData, canBuy, havePrice);
        return item;
    }

    public UISubtypeItem CreateSubItem(int index)
    {
        // Unlike CreateShopItem, this method neither activates nor fills the clone, and neither
        // method repositions its grid.
        GameObject go = NGUITools.AddChild(gridSubType.gameObject, btnSubTypeItem.gameObject);
        UISubtypeItem item = go.GetComponent<UISubtypeItem>();
        return item;
    }
}
