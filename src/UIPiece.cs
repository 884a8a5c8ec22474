/*
 * Shows a weapon's fragment count and the levels that drop its fragments. SetCurGunData fills the
 * header and reads a comma-separated list of level ids from the Items config, keyed by the weapon
 * id. CreateItems fills pooled rows, one per level, each named with its level id. A row's goto
 * button parses that name and asks UIStoryLevelMgr to load the level, passing a callback that
 * closes the storage and piece screens.
 */
using Net;
using System.Collections.Generic;
using rallario;
using UnityEngine;

/// <summary>
/// 碎片关卡展示界面
/// </summary>
public class UIPiece : UIBase {
    private UILabel weaponName;
    private UILabel pieceNumber;
    private UITexture weaponTxt;
    private UIButton btnClose;
    private UIGrid grid;
    private GameObject pieceItem;
    private List<GameObject> itemList;
    private static System.Action pb;

    public UIPiece() : base() { }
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
        weaponName = transform.Find("title/Label").GetComponent<UILabel>();
        weaponTxt = transform.Find("weapon_icon").GetComponent<UITexture>();
        pieceNumber = transform.Find("count").GetComponent<UILabel>();
        grid = transform.Find("scroll/grid").GetComponent<UIGrid>();
        // The template row sits inside the grid but is not added to itemList, so every displayed
        // row is a clone of it.
        pieceItem = transform.Find("scroll/grid/item").gameObject;
        btnClose = transform.Find("btn_close").GetComponent<UIButton>();

        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseUI);

        itemList = new List<GameObject>();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseUI(GameObject go)
    {
        // Closing only deactivates this object; it is not destroyed.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置当前展示的界面
    /// </summary>
    /// <param name="gun"></param>
    public void SetCurGunData(GunData gun)
    {
        if (gun != null)
        {
            weaponName.text = gun.WeaponConfig.weaponName;
            // The count shown is the player's holding of the first goods in the weapon's
            // weaponPieces cost.
            pieceNumber.text = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gun.WeaponConfig.weaponPieces)[0].GoodsID).ToString();
            UIHelper.SetTexture(weaponTxt, gun.WeaponConfig.weaponPic,false);
        }
        Items data = ConfigDataHelper.GetConfigDataById<Items>(Items.tableName, (int)gun.WeaponID);
        // The get field is split on commas, so "101,102" yields two level rows.
        string[] idList = data.get.Split(',');

        CreateItems(idList);
    }

    /// <summary>
    /// 创建关卡列表
    /// </summary>
    /// <param name="levelArray"></param>
    private void CreateItems(string[] levelArray)
    {
        // Only the shortfall is cloned; when the pool is already large enough the value is zero or
        // negative and nothing is added.
        int tempCount = levelArray.Length - itemList.Count;
        for (int i = 0; i < tempCount; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, pieceItem);
            itemList.Add(go);
            UIHelper.AddClickCallbackSelf(go.transform.Find("btn_goto"), TurnLevel);
        }
        for (int i = 0; i < levelArray.Length; i++)
        {
            itemList[i].SetActive(true);
            LevelAttr data = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, int.Parse(levelArray[i]));
            if (data.difficultyId == 1)
            {
                itemList[i].transform.Find("difficulty").GetComponent<UILabel>().text = "【普通】";
            }
            else if (data.difficultyId == 2)
            {
                itemList[i].transform.Find("difficulty").GetComponent<UILabel>().text = "【困难】";
            }
            itemList[i].transform.Find("title").GetComponent<UILabel>().text = data.name;
            // The row's name holds the level id, which TurnLevel parses from the button's parent.
            itemList[i].name = levelArray[i];
        }
        for (int i = levelArray.Length; i < itemList.Count; i++)
        {
            itemList[i].SetActive(false);
        }

        grid.Reposition();
    }

    /// <summary>
    /// 跳转到指定关卡
    /// </summary>
    /// <param name="go"></param>
    private void TurnLevel(GameObject go)
    {
        // go is the btn_goto child, so its parent is the row named with the level id.
        int levelID = int.Parse(go.transform.parent.name); 

        //回调
        System.Action cb = delegate()
        {
            StorageMgr.Instance.CloseSelf();
            PieceMgr.Instance.Close();
        };

        UIStoryLevelMgr.Instance.LoadUI(cb, levelID);
    }
}
