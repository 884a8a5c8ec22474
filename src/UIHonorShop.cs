/*
 * Displays the honor shop and handles purchases. SetShopItem fills pooled rows from the server's
 * package list, using the HonorShop config for each package's icon and name. Each row is named
 * with its package id, which its buy button parses from its parent to send a purchase request.
 * BuyCallBack, registered only while the object is enabled, either shows a tip or updates the
 * honor balance and adds the first returned goods entry.
 */
using rallario;
using System.Collections.Generic;
using UnityEngine;
using Net;

/// <summary>
/// 荣誉商店界面
/// </summary>
public class UIHonorShop : UIBase
{
    private UIButton btnClose;
    public UILabel myHonorNum;
    private UIGrid grid;
    private UITexture item;
    /// <summary>
    /// Pool of shop rows that starts with the template row and only grows.
    /// </summary>
    private List<UITexture> itemList;

    public UIHonorShop() : base() { }
    protected override void Awake()
    {
        base.Awake();
        InitComp();
    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComp()
    {
        btnClose = UIHelper.SubComponentGet<UIButton>(transform, "btn_close");
        myHonorNum = UIHelper.SubComponentGet<UILabel>(transform, "money/Label");
        grid = UIHelper.SubComponentGet<UIGrid>(transform, "scroll/grid");
        item = UIHelper.SubComponentGet<UITexture>(transform, "scroll/grid/item");
        // The template's buy button is wired once here; each clone made in SetShopItem is wired
        // separately.
        UIHelper.AddClickCallbackSelf(item.transform.Find("btn_buy"), BuyGoods);
        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseUI);

        itemList = new List<UITexture>();
        itemList.Add(item);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseUI(GameObject go)
    {
        HonorShopMgr.Instance.Close();
    }

    /// <summary>
    /// 设置商店界面
    /// </summary>
    /// <param name="info"></param>
    public void SetShopItem(CSQueryShopRes info)
    {
        List<PackgeInfo> shopList = info.packge_list;
        // Rows are cloned only when the package list is longer than the pool.
        for (int i = itemList.Count; i < shopList.Count; i++)
        {
            UITexture shopItem = NGUITools.AddChild(grid.gameObject, item.gameObject).GetComponent<UITexture>();
            UIHelper.AddClickCallbackSelf(shopItem.transform.Find("btn_buy"), BuyGoods);
            itemList.Add(shopItem);
        }

        for (int i = 0; i < shopList.Count; i++)
        {
            itemList[i].gameObject.SetActive(true);
            // Config data is looked up by the package id sent by the server.
            HonorShop shopData = ConfigDataHelper.GetConfigDataById<HonorShop>(HonorShop.tableName, shopList[i].id);
            
            // goodsType 1 passes false as SetTexture's last argument, and every other type passes
            // true.
            if (shopData.goodsType == 1)
            {
                UIHelper.SetTexture(itemList[i].transform.Find("icon").GetComponent<UITexture>(), shopData.pic, false);
            }
            else
            {
                UIHelper.SetTexture(itemList[i].transform.Find("icon").GetComponent<UITexture>(), shopData.pic, true); 
            }

            itemList[i].transform.Find("price").GetComponent<UILabel>().text = shopList[i].price.ToString();
            itemList[i].transform.Find("name").GetComponent<UILabel>().text = shopData.name + "*" + shopList[i].goods_num;
            // The row's name holds the package id, which BuyGoods reads back.
            itemList[i].name = shopList[i].id.ToString();
        }

        for (int i = shopList.Count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }
        grid.Reposition();
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    /// <param name="go"></param>
    private void BuyGoods(GameObject go)
    {
        // go is the btn_buy child, so its parent is the row named with the package id.
        int id = int.Parse(go.transform.parent.name);
        CSBuyGoodsReq req = new CSBuyGoodsReq();
        req.packge_id = id;
        HttpHelper.HH.SendMsg(CSCmdType.CS_BUY_GOODS_REQ, req);
    }

    #region 监听服务器
    void OnEnable()
    {
        HttpHelper.HH.AddListener(CSCmdType.CS_BUY_GOODS_RES, BuyCallBack);
    }

    void OnDisable()
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_BUY_GOODS_RES, BuyCallBack);

    }
    #endregion

    private void BuyCallBack(Message msg)
    {
        if (msg != null)
        {
            CSBuyGoodsRes res = msg.Body<CSBuyGoodsRes>();
            // An empty goods list is treated as not enough honor, and the method returns before
            // the balance changes.
            if (res.goods_info_list.Count == 0)
            {
                TipMgr.Instance.setTipInfo("荣誉币不足");
                return;
            }
            myHonorNum.text = ConstStringTable.GetNumIntern(res.remaining_honor_num);
            GoodsFactory.GoodsStandard goods;
            // Only the first returned goods entry is added to the inventory.
            goods.GoodsID = res.goods_info_list[0].goods_id;
            goods.GoodsType = (GoodsFactory.Types)res.goods_info_list[0].goods_type;
            goods.Number = res.goods_info_list[0].goods_num;
            GoodsFactory.AddGoods(goods);
        }
        else
        {
            TipMgr.Instance.setTipInfo("服务器异常");
        }
    }

    /// <summary>
    /// Shows the first data entry's DataNum as the honor count, or "0" when the list is empty.
    /// </summary>
    private void SetPlayerHonor(Message msg)
    {
        if (msg != null)
        {
            CSGetPlayerDataRes res = msg.Body<CSGetPlayerDataRes>();
            if (res.data_list.Count == 0)
            {
                myHonorNum.text = "0";
                return;
            }
            myHonorNum.text = res.data_list[0].DataNum.ToString();
        }
    }
}
