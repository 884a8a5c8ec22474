/*
 * Drives a weapon storage screen: a row of type toggles fills a scrollable grid of weapon entries,
 * and clicking an entry shows that weapon's 3D model, stats and the matching buy, create, upgrade
 * or advance controls. Awake calls InitComp, which wires every handler and then selects the first
 * type toggle, so OnToggleType → OnToggleType's OrderWeapon sort → createDownItems → OnClickShow
 * all run once before the screen appears. Every action that changes weapon data (upgrade, advance,
 * create, dress, purchase callback) ends by re-running OnToggleType with forbid set, which
 * rebuilds the grid but reselects the weapon already on show. The fields weapon, itemList and
 * weaponName are the shared state that ties these steps together: grid items are named with their
 * weapon's id, and handlers parse those names back into ids.
 */
using DG.Tweening;
using LuaInterface;
using System.Collections.Generic;
using UnityEngine;

public class UIStorage : UIBase
{
    /// <summary>
    /// Renderer of the current gun model; Update rotates the model around this renderer's bounds
    /// center, and OnClickShow refreshes it only when the shown weapon changes.
    /// </summary>
    private Renderer curGunRenderer;

    private UIToggle[] weapons;                            //武器分类按钮--Up 

    /// <summary>
    /// Sorted configs for the active type; index i always matches itemList[i], because
    /// createDownItems names each grid item from weapon[i] in the same order.
    /// </summary>
    private List<WeaponConfig> weapon;                     //收藏的武器       

    /// <summary>
    /// Pooled grid entries; grows on demand and is never shrunk, and entries past the current count
    /// are only hidden.
    /// </summary>
    private List<UIToggle> itemList;                       //底部框单个武器
    private UIGrid itemGrid;
    /// <summary>
    /// Template entry that createDownItems clones for each new grid item.
    /// </summary>
    private UIToggle itemToggle;

    private UILabel lblGunDiscribe;                        //武器描述
    private Transform gunParent;                           //武器展示父节点
    private UIGun uiGun;                                   //武器展示                          
    private UILabel lblLevel;                              //Show中等级lable

    private UILabel lblName;                               //武器显示名字
    private UILabel lblFight;                              //显示战斗力数值

    private UILabel[] attrLabel;                           //子弹、弹匣、暴击3组数据显示
    private UILabel[] attrLabel2;                          //升级后增加的数值lable显示
    private UILabel[] attrLabel3;

    private GameObject objc;                               //提升详情
    private GameObject objp;                               //价格
    private GameObject objm;                               //材料

    private UISprite max;                                  //满级
    private UISprite gold;                                 //金币
    private UISprite diamond;                              //钻石
    private UISprite RMB;                                  //RMB
    private UILabel upPrice;                               //价格

    private UIButton weaponCreate;                         //武器打造
    private UIButton buy;                                  //购买
    public UIButton levelup;                               //升级按钮
    public UIButton levelupRMB;                            //升级RMB
    public UIButton advance;                               //进阶按钮
    public UIButton advanceRMB;                            //进阶RMB

    public UITop uitop;

    private UILabel subTitleOne;                           //武器进阶&武器合成
    private UILabel subTitleTwo;                           //武器升级&武器获得

    private GameObject afterBuy;                           //购买之后

    private UISprite showLevel;                            //显示武器品质

    private UILabel fightValue;
    private UIButton btnClose;                            //关闭按钮
    private UIButton btnRMBPremium;                        //快速升级按钮


    /// <summary>
    /// Id, as a string, of the weapon currently shown; empty until the first OnClickShow and
    /// compared against grid item names to find the selected entry.
    /// </summary>
    private string weaponName = string.Empty;
    public PremiumSucc succ;

    private Transform dragWeapon;
    private GameObject describe;
    /// <summary>
    /// When true at the end of createDownItems, the scroll view is reset to its start; OnClickUp
    /// clears it so an upgrade keeps the scroll position, while type changes, buys and creates set
    /// it.
    /// </summary>
    private bool needRePos = true;                         //默认重新定位
    private UIButton btnPieceGet;
    /// <summary>
    /// Type id of the last toggle handled; starts at 0, the id the first toggle parses to.
    /// </summary>
    private int lastType;
    /// <summary>
    /// Grid item name (weapon id) just dressed by OnClickDress; lets createDownItems reselect that
    /// item, and is cleared afterwards.
    /// </summary>
    private string DressWeaponName;
    /// <summary>
    /// Set just before a refresh so createDownItems reselects the weapon already shown instead of
    /// the first entry; createDownItems always clears it again.
    /// </summary>
    private bool forbid;


    private void InitComp()
    {
        describe = transform.Find("show_item/describe").gameObject;
        weapons = transform.Find("up_grid").GetComponentsInChildren<UIToggle>();
        itemGrid = UIHelper.SubComponentGet<UIGrid>(transform, "down_scrollview/down_grid");
        itemToggle = UIHelper.SubComponentGet<UIToggle>(transform, "down_scrollview/down_grid/type_item");

        gunParent = UIHelper.SubComponentGet<Transform>(transform, "show_item/model/gun");
        lblGunDiscribe = UIHelper.SubComponentGet<UILabel>(transform, "show_item/describe/content");

        showLevel = UIHelper.SubComponentGet<UISprite>(transform, "show_item/rank");

        fightValue = UIHelper.SubComponentGet<UILabel>(transform, "show_item/lbl_fight");

        objc = transform.Find("info/attr").gameObject;
        objp = transform.Find("info/underInfo/price").gameObject;
        objm = transform.Find("info/underInfo/upMat").gameObject;
        btnPieceGet = transform.Find("info/underInfo/upMat/btn_add").GetComponent<UIButton>();

        afterBuy = transform.Find("info/underInfo/afterBuy").gameObject;

        // The three label arrays are sized by the child count of info/attr, but OnClickShow
        // indexes them 0 to 4, so that node needs at least five children, each with lbl_level,
        // lbl_change and lbl_max.
        int tmp_childCount = objc.transform.childCount;
        attrLabel = new UILabel[tmp_childCount];
        attrLabel2 = new UILabel[tmp_childCount];
        attrLabel3 = new UILabel[tmp_childCount];
        for (int i = 0; i < tmp_childCount; i++)
        {
            attrLabel[i] = objc.transform.GetChild(i).Find("lbl_level").GetComponent<UILabel>();
            attrLabel2[i] = objc.transform.GetChild(i).Find("lbl_change").GetComponent<UILabel>();
            attrLabel3[i] = objc.transform.GetChild(i).Find("lbl_max").GetComponent<UILabel>();
        }

        gold = objp.transform.Find("spr_gold").GetComponent<UISprite>();
        diamond = objp.transform.Find("spr_diamond").GetComponent<UISprite>();
        RMB = objp.transform.Find("spr_RMB").GetComponent<UISprite>();
        upPrice = objp.transform.Find("lbl_num").GetComponent<UILabel>();

        weaponCreate = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/btn_create");
        buy = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/btn_buy");
        max = UIHelper.SubComponentGet<UISprite>(transform, "info/underInfo/afterBuy/spr_max");

        subTitleOne = UIHelper.SubComponentGet<UILabel>(transform, "info/subtitle1");
        subTitleTwo = UIHelper.SubComponentGet<UILabel>(transform, "info/subtitle2");

        lblLevel = UIHelper.SubComponentGet<UILabel>(transform, "show_item/lbl_levelup");

        lblName = transform.Find("show_item/spr_name/lbl_name").GetComponent<UILabel>();
        lblFight = transform.Find("show_item/lbl_fight_title").GetComponent<UILabel>();

        // The Fail panel opens when advancing lacks materials; its two buttons either close it or
        // push the same goods 16 purchase used by Abtn_RMBer.
        btnClose = UIHelper.SubComponentGet<UIButton>(transform, "Fail/btn_close");
        btnRMBPremium = UIHelper.SubComponentGet<UIButton>(transform, "Fail/btn_RMBup");
        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseFailPanel);
        UIHelper.AddClickCallbackSelf(btnRMBPremium.transform, PremiumMax);

        UIHelper.AddClickCallbackSelf(weaponCreate.transform, OnClickCreate);
        UIHelper.AddClickCallbackSelf(buy.transform, OnClickBuy);
        // All four upgrade and advance buttons share OnClickUp, which tells them apart by their
        // GameObject names.
        UIHelper.AddClickCallbackSelf(levelup.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(levelupRMB.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(advance.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(advanceRMB.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(btnPieceGet.transform, OnClickUpGetPiece);
        itemList = new List<UIToggle>();
        uiGun = new UIGun(gunParent);

        dragWeapon = transform.Find("drag_weapon");
        // Assigning onClick replaces any earlier click delegate on the drag area rather than
        // adding one.
        UIEventListener.Get(dragWeapon.gameObject).onClick = DescribeSwitch;

        // Each type toggle must be named with an integer, because OnToggleType parses the name as
        // the type id.
        for (int i = 0; i < weapons.Length; i++)
        {
            UIHelper.AddClickCallbackSelf(weapons[i].transform, OnToggleType);
        }

        // Marking the first toggle active and calling OnToggleType directly builds the initial
        // grid and, since forbid is false, shows its first entry.
        weapons[0].Set(true, true);
        OnToggleType(weapons[0].gameObject);

    }

    private void OnClickUpGetPiece(GameObject go)
    {
        // weaponName holds the id of the weapon on show, so this opens the piece screen for the
        // selected weapon.
        PieceMgr.Instance.LoadUI(GunMgr.Instance.GetGunById(int.Parse(weaponName)));
    }

    private void OnClickGetPiece(GameObject go)
    {
        // The add button sits under mat, under the grid item, so the grandparent's name is the
        // weapon id.
        PieceMgr.Instance.LoadUI(GunMgr.Instance.GetGunById(int.Parse(go.transform.parent.parent.name)));
    }

    /// <summary>
    /// Refreshes the introduction text and plays one of two animations on the describe panel,
    /// chosen by whether the text label is currently active, so each click plays the other one.
    /// </summary>
    private void DescribeSwitch(GameObject go)
    {
        int id = int.Parse(weaponName);
        WeaponConfig data = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, id);
        lblGunDiscribe.text = data.weaponIntroduce;
        if (lblGunDiscribe.gameObject.activeSelf)
        {
            describe.GetComponent<Animation>().Play("ef_wuqijieshao_shou_x");
        }
        else
        {
            describe.GetComponent<Animation>().Play("ef_wuqijieshao_x");
        }
    }

    private void RotateWeapon(GameObject go, Vector2 delta)
    {
    }

    /// <summary>
    /// Hides the Fail panel, tags the statistics with the Develop buy point and pushes goods 16,
    /// whose success is handled in OnBuyCallBack.
    /// </summary>
    private void PremiumMax(GameObject go)
    {
        transform.Find("Fail").gameObject.SetActive(false);
        DataStatistics.buyPointType = BuyPointType.Develop;
        BuyMgr.Instance.Push(16);
    }

    private void CloseFailPanel(GameObject go)
    {
        transform.Find("Fail").gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after Awake and OnEnable, so the grid is already built when the currency bar is filled
    /// and the return action wired.
    /// </summary>
    private void Start()
    {
        base.Start();

        uitop.RefreshGold(CurrencyMgr.Instance.Gold);
        uitop.RefreshDiamond(CurrencyMgr.Instance.Diamond);

        uitop.SetReturn(Return);

        succ.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unloads the displayed gun model before closing the storage and piece screens.
    /// </summary>
    private void Return()
    {
        uiGun.UnInitialize();
        StorageMgr.Instance.CloseStorage();
        PieceMgr.Instance.Close();
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so data and purchase messages only reach
    /// this screen while it is enabled.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener<bool>("MSG_CONSUME_UPDATE", OnDataUpdate);
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<bool>("MSG_CONSUME_UPDATE", OnDataUpdate);
        Messenger.RemoveListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    /// <summary>
    /// Acts only on successful purchases of goods 15 and 16, the ids pushed by the Ubtn_RMBer and
    /// Abtn_RMBer / PremiumMax paths; any other goodsID or a failed result changes nothing here.
    /// </summary>
    private void OnBuyCallBack(int goodsID, bool result)
    {
        if (result)
        {
            GunData gun = null;
            // The gun is found by matching the selected weapon's name in itemList and reading the
            // parallel weapon entry; gun stays null if no item carries that name.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].name == weaponName)
                {
                    gun = GunMgr.Instance.GetGunByWeaponID(weapon[i].id);
                    break;
                }
            }
            switch (goodsID)
            {
                case 15:
                    DataStatistics.changeType = ChangeType.StrenghtGun;
                    DataStatistics.changeItemName = gun.WeaponConfig.weaponName;
                    GunMgr.Instance.UpgradeGunToMax((int)gun.UniqueID);
                    SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                    // Stopping before playing restarts the upgrade effect from its first frame
                    // even if it is still running.
                    transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Stop();
                    transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Play();
                    OnDataUpdate(true);
                    break;
                // For goods 16 the success panel receives the gun before PremiumGunToMax runs.
                case 16:
                    DataStatistics.changeType = ChangeType.RisingGun;
                    DataStatistics.changeItemName = gun.WeaponConfig.weaponName;
                    SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                    succ.SetCurGunData(gun);
                    succ.gameObject.SetActive(true);
                    GunMgr.Instance.PremiumGunToMax((int)gun.UniqueID);
                    OnDataUpdate(true);
                    break;
            }
        }
    }

    /// <summary>
    /// With a true flag, re-runs OnToggleType for whichever type toggle is active, with forbid set
    /// so the current selection survives the rebuild; a false flag does nothing.
    /// </summary>
    private void OnDataUpdate(bool isBool)
    {
        if (isBool)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i].value)
                {
                    forbid = true;
                    OnToggleType(weapons[i].gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Compounds the selected weapon from its pieces, shows the success panel, broadcasts the
    /// resulting GunData and then rebuilds the grid keeping the same weapon selected.
    /// </summary>
    private void OnClickCreate(GameObject go)
    {
        needRePos = true;
        WeaponConfig data = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, int.Parse(weaponName));
        GunMgr.Instance.CompoundGun(data.id);

        succ.gameObject.SetActive(true);

        Messenger.Broadcast("MSG_CREATE_WEAPON", GunMgr.Instance.GetGunByWeaponID(data.id));

        //Toggle (And Data) Changed
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i].value)
            {
                forbid = true;
                OnToggleType(weapons[i].gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Clearing needRePos keeps the grid's scroll position through the refresh that follows an
    /// upgrade or advance.
    /// </summary>
    private void OnClickUp(GameObject go)
    {
        needRePos = false;
        GunData gun = null;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].name == weaponName)
            {
                gun = GunMgr.Instance.GetGunByWeaponID(weapon[i].id);
                break;
            }
        }
        switch (go.name)
        {
            case "Ubtn_RMBer":
                DataStatistics.buyPointType = BuyPointType.Develop;
                BuyMgr.Instance.Push(15);
                break;
            // Gold path: if the level-up cost is affordable, the gold is spent, the gun upgraded,
            // the top bar refreshed and the screen rebuilt; otherwise the player is sent to
            // purchase goods 9.
            case "Ubtn_noob":
                if (CurrencyMgr.Instance.CanCostGold(gun.LevelUpCostNum))
                {
                    DataStatistics.changeType = ChangeType.StrenghtGun;
                    DataStatistics.changeItemName = gun.WeaponConfig.weaponName;
                    CurrencyMgr.Instance.UseGold(gun.LevelUpCostNum);
                    GunMgr.Instance.UpgradeGun((int)gun.UniqueID);
                    uitop.RefreshGold(CurrencyMgr.Instance.Gold);
                    transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Stop();
                    transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Play();
                    OnDataUpdate(true);
                    SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                }
                else
                {
                    DataStatistics.buyPointType = BuyPointType.Develop;
                    BuyMgr.Instance.Push(9);
                }
                break;

            case "Abtn_RMBer":
                DataStatistics.buyPointType = BuyPointType.Develop;
                BuyMgr.Instance.Push(16);
                break;
            // Material path: advancing needs the goods described by curAttr.weaponQualityCostNum;
            // without them the Fail panel opens showing this weapon's name and picture.
            case "Abtn_noob":
                if (GoodsFactory.CanCostGoods(gun.curAttr.weaponQualityCostNum))
                {
                    succ.SetCurGunData(gun);
                    DataStatistics.changeType = ChangeType.RisingGun;
                    DataStatistics.changeItemName = gun.WeaponConfig.weaponName;
                    succ.gameObject.SetActive(true);
                    GunMgr.Instance.PremiumGun((int)gun.UniqueID);
                    OnDataUpdate(true);
                    SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                }
                else
                {
                    transform.Find("Fail").gameObject.SetActive(true);
                    transform.Find("Fail/title/Label").GetComponent<UILabel>().text = gun.WeaponConfig.weaponName;
                    UIHelper.SetTexture(transform.Find("Fail/weapon_icon").GetComponent<UITexture>(), gun.WeaponConfig.weaponPic);
                }

                break;
        }
    }

    /// <summary>
    /// Pushes the weapon's own goodsId to the buy manager and asks for a scroll reset on the next
    /// rebuild.
    /// </summary>
    private void OnClickBuy(GameObject go)
    {
        WeaponConfig data = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, int.Parse(weaponName));
        DataStatistics.buyPointType = BuyPointType.Develop;
        BuyMgr.Instance.Push(data.goodsId);

        needRePos = true;
    }

    /// <summary>
    /// 武器分类按钮
    /// </summary>
    /// <param name="obj"></param>
    private void OnToggleType(GameObject obj)
    {
        // Type 0 loads every gun through the parameterless GetAllGunByType; any other value
        // filters by that type.
        int tmp_type = int.Parse(obj.name);

        if (tmp_type == 0)
        {
            weapon = OrderWeapon(GunMgr.Instance.GetAllGunByType());
        }
        else
        {
            weapon = OrderWeapon(GunMgr.Instance.GetAllGunByType(tmp_type));
        }

        // A different type from the last one forces the scroll view back to its start.
        if (lastType != tmp_type)
        {
            //0 为类型 第一个键
            needRePos = true;
        }
        lastType = tmp_type;

        createDownItems(weapon.Count);
    }

    /// <summary>
    /// 排序
    /// 我有的， 在前
    /// 我没有， 在后
    /// </summary>
    /// <param name="needSortList"></param>
    private List<WeaponConfig> OrderWeapon(List<WeaponConfig> needSortList)
    {
        List<WeaponConfig> equipList = new List<WeaponConfig>();
        List<WeaponConfig> haveList = new List<WeaponConfig>();

        // Walking backwards keeps the indices still to be visited valid while entries are removed.
        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (GunMgr.Instance.IsEquipGun(needSortList[i].id))
            {
                equipList.Add(needSortList[i]);
                needSortList.Remove(needSortList[i]);
            }
        }

        equipList.Sort((WeaponConfig x, WeaponConfig y) => x.id.CompareTo(y.id));

        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (GunMgr.Instance.HaveGun(needSortList[i].id))
            {
                haveList.Add(needSortList[i]);
                needSortList.Remove(needSortList[i]);
            }
        }

        haveList.Sort((WeaponConfig x, WeaponConfig y) => x.id.CompareTo(y.id));

        needSortList.Sort((WeaponConfig x, WeaponConfig y) => x.id.CompareTo(y.id));

        for (int i = 0; i < haveList.Count; i++)
        {
            equipList.Add(haveList[i]);
        }
        for (int i = 0; i < needSortList.Count; i++)
        {
            equipList.Add(needSortList[i]);
        }
        return equipList;
    }

    /// <summary>
    /// The dress button is a direct child of the grid item, so its parent's name is the weapon id;
    /// after ReplaceGun the grid is rebuilt and that weapon is reselected.
    /// </summary>
    private void OnClickDress(GameObject obj)
    {
        DressWeaponName = obj.transform.parent.name;
        GunData gun = GunMgr.Instance.GetGunByWeaponID(int.Parse(DressWeaponName));
        GunMgr.Instance.ReplaceGun((int)gun.UniqueID);

        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i].value)
            {
                forbid = true;
                OnToggleType(weapons[i].gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Sets the item frame texture for quality 1 to 5; any other quality leaves the texture as it
    /// was.
    /// </summary>
    private void SetGunQualityTexture(UITexture tex, int quality)
    {
        switch (quality)
        {
            case 1: UIHelper.SetTexture(tex, "UI/Texture/dikuang"); break;
            case 2: UIHelper.SetTexture(tex, "UI/Texture/dikuang1"); break;
            case 3: UIHelper.SetTexture(tex, "UI/Texture/dikuang2"); break;
            case 4: UIHelper.SetTexture(tex, "UI/Texture/dikuang4"); break;
            case 5: UIHelper.SetTexture(tex, "UI/Texture/dikuang3"); break;
        }
    }

    /// <summary>
    /// Prefixes the text with an NGUI color tag for quality 1 to 5; any other quality returns the
    /// text unchanged.
    /// </summary>
    private string SetStringColor(string str, int quality)
    {
        switch (quality)
        {
            case 1: return "[FFFFFF]" + str;
            case 2: return "[00FF3C]" + str;
            case 3: return "[1f84e3]" + str;
            case 4: return "[6c00d5]" + str;
            case 5: return "[FFAA00]" + str;
        }
        return str;
    }

    /// <summary>
    /// Makes sure at least count grid items exist, fills the first count of them from weapon, hides
    /// the rest, then selects one entry and shows it.
    /// </summary>
    private void createDownItems(int count)
    {
        //创建所有个item
        int createCount = count - itemList.Count;
        // createCount is negative or zero when the pool is already large enough, e.g. count 2 with
        // 4 pooled items creates none and hides items 2 and 3 below.
        for (int i = 0; i < createCount; i++)
        {
            UIToggle newToggle = NGUITools.AddChild(itemGrid.gameObject, itemToggle.gameObject).GetComponent<UIToggle>();
            itemList.Add(newToggle);
            UIHelper.AddClickCallbackSelf(newToggle.transform, OnClickShow);
            UIHelper.AddClickCallbackSelf(newToggle.transform.Find("btn_dress"), OnClickDress);
        }
        //设置每个item信息
        for (int i = 0; i < count; i++)
        {
            //默认状态
            itemList[i].transform.Find("btn_dress").gameObject.SetActive(false);
            // The dot marker is hidden by default and only turned back on when the weapon can be
            // upgraded, advanced or compounded.
            itemList[i].transform.Find("dot").gameObject.SetActive(false);

            // The item name is the weapon id; every click handler and the selection lookups parse
            // or compare this name.
            itemList[i].name = weapon[i].id.ToString();
            itemList[i].transform.Find("lbl_name").GetComponent<UILabel>().text = weapon[i].weaponName;

            UISprite icon_level = itemList[i].transform.Find("spr_level").GetComponent<UISprite>();
            icon_level.gameObject.SetActive(true);
            // weaponOrder 1 to 4 picks a rank sprite; any other value hides the rank icon.
            if (weapon[i].weaponOrder == 1)
            {
                icon_level.spriteName = "c";
            }
            else if (weapon[i].weaponOrder == 2)
            {
                icon_level.spriteName = "B";
            }
            else if (weapon[i].weaponOrder == 3)
            {
                icon_level.spriteName = "a";
            }
            else if (weapon[i].weaponOrder == 4)
            {
                icon_level.spriteName = "s";
            }
            else
            {
                icon_level.gameObject.SetActive(false);
            }

            SetGunQualityTexture(itemList[i].transform.GetComponent<UITexture>(), (int)GunMgr.Instance.GetGunById(weapon[i].id).WeaponQualityGrade);

            UISprite icon_type = itemList[i].transform.Find("spr_type").GetComponent<UISprite>();
            icon_type.gameObject.SetActive(true);
            // weaponType 1 to 4 picks a type sprite; any other value hides the type icon.
            if (weapon[i].weaponType == 1)
            {
                icon_type.spriteName = "tu";
            }
            else if (weapon[i].weaponType == 2)
            {
                icon_type.spriteName = "zhong";
            }
            else if (weapon[i].weaponType == 3)
            {
                icon_type.spriteName = "ke";
            }
            else if (weapon[i].weaponType == 4)
            {
                icon_type.spriteName = "ju";
            }
            else
            {
                icon_type.gameObject.SetActive(false);
            }

            //设置数量和等级
            GunData curGun = GunMgr.Instance.GetGunById(weapon[i].id);
            bool haveGun = GunMgr.Instance.HaveGun(weapon[i].id);
            // The undress marker shows exactly when the gun is equipped, and the dress button only
            // for owned guns that are not equipped.
            bool isEquipGun = GunMgr.Instance.IsEquipGun(curGun);

            itemList[i].transform.Find("btn_undress").gameObject.SetActive(isEquipGun);
            if (haveGun)
            {
                itemList[i].transform.Find("btn_dress").gameObject.SetActive(!isEquipGun);
                itemList[i].transform.Find("bg").gameObject.SetActive(false);
                itemList[i].transform.Find("mat").gameObject.SetActive(false);
                if (GunMgr.Instance.CanPremiumGun((int)curGun.UniqueID) || GunMgr.Instance.CanUpgradeGun((int)curGun.UniqueID))
                {
                    itemList[i].transform.Find("dot").gameObject.SetActive(true);
                }
            }
            else
            {
                itemList[i].transform.Find("bg").gameObject.SetActive(true);
                itemList[i].transform.Find("mat").gameObject.SetActive(true);
                if (GunMgr.Instance.CanCompoundGun((int)curGun.WeaponID))
                {
                    itemList[i].transform.Find("dot").gameObject.SetActive(true);
                }
                // Only the first cost entry of weaponPieces is read for the piece progress shown
                // on an unowned item.
                float cur_num = ItemMgr.Instance.GetItemNum((int)GoodsFactory.GetCostGoods(curGun.WeaponConfig.weaponPieces)[0].GoodsID);
                float need_num = (int)GoodsFactory.GetCostGoods(curGun.WeaponConfig.weaponPieces)[0].Number;
                itemList[i].transform.Find("mat/slider/lbl_left").GetComponent<UILabel>().text = cur_num.ToString();
                itemList[i].transform.Find("mat/slider/lbl_right").GetComponent<UILabel>().text = need_num.ToString();

                // The bar is clamped at full, e.g. 15 of 10 pieces gives 1.5, shown as 1, while 4
                // of 10 gives 0.4.
                float rate = cur_num / need_num;
                if (rate > 1f)
                    rate = 1f;
                itemList[i].transform.Find("mat/slider").GetComponent<UISlider>().value = rate;
                UIHelper.AddClickCallbackSelf(itemList[i].transform.Find("mat/btn_add"), OnClickGetPiece);
            }

            //武器图片
            UIHelper.SetTexture(itemList[i].transform.Find("txt_icon").GetComponent<UITexture>(), weapon[i].weaponPic);
            //战斗力
            itemList[i].transform.Find("lbl_fight").GetComponent<UILabel>().text = curGun.curCombatPower.ToString();
            itemList[i].gameObject.SetActive(true);
            // Every item is first set unselected; the selection step below then picks one.
            itemList[i].Set(false, true);
        }

        //隐掉其他建
        for (int i = count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        if (needRePos)
        {
            itemGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        // A normal type change shows the first entry; a refresh with forbid set reselects the item
        // whose name matches weaponName or DressWeaponName, whichever comes first in list order.
        if (!forbid)
        {
            itemList[0].Set(true, true);
            OnClickShow(itemList[0].gameObject);
        }
        else
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].name == weaponName || itemList[i].name == DressWeaponName)
                {
                    itemList[i].Set(true, true);
                    OnClickShow(itemList[i].gameObject);
                    break;
                }
            }
        }

        // Both one-shot flags are cleared so the next plain type change falls back to the first
        // entry.
        forbid = false;
        DressWeaponName = string.Empty;
    }

    /// <summary>
    /// Fills the detail area for the clicked grid item; GetGunByWeaponID returning null is what
    /// separates the unowned layout from the owned one.
    /// </summary>
    private void OnClickShow(GameObject go)
    {
        #region 所有的部分
        int id = int.Parse(go.name);
        // Hides every price sprite and the max markers first, so each branch below only switches
        // on what it needs.
        ItemInit();

        WeaponConfig data = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, id);
        GunData tmp_data = GunMgr.Instance.GetGunByWeaponID(data.id);

        // The model is reloaded and repositioned only when a different weapon is clicked, so
        // refreshes of the same weapon keep the current model and its rotation.
        if (weaponName != go.name)
        {
            weaponName = go.name;

            lblGunDiscribe.text = data.weaponIntroduce;
            uiGun.ChangeGun(data.weaponModel, 500);
            uiGun.CurGunModel.transform.localPosition = new Vector2(data.uiCameraX, data.uiCameraY);
            curGunRenderer = uiGun.CurGunModel.GetComponentInChildren<Renderer>();
        }

        showLevel.gameObject.SetActive(true);
        if (data.weaponOrder == 1)
        {
            showLevel.spriteName = "c";
        }
        else if (data.weaponOrder == 2)
        {
            showLevel.spriteName = "B";
        }
        else if (data.weaponOrder == 3)
        {
            showLevel.spriteName = "a";
        }
        else if (data.weaponOrder == 4)
        {
            showLevel.spriteName = "s";
        }
        else
        {
            showLevel.gameObject.SetActive(false);
        }
        #endregion

        #region 已经有
        if (tmp_data != null)
        {
            #region 按钮
            subTitleOne.text = "枪械进阶";
            subTitleTwo.text = "枪械升级";
            buy.gameObject.SetActive(false);
            weaponCreate.gameObject.SetActive(false);
            #endregion

            #region LableDataChange
            objm.transform.parent.Find("fuck").gameObject.SetActive(false);
            lblLevel.text = "Lv." + tmp_data.WeaponLv;
            lblLevel.gameObject.SetActive(true);
            fightValue.text = tmp_data.curCombatPower.ToString();

            //武器名称显示颜色
            lblName.text = SetStringColor(data.weaponName, (int)tmp_data.WeaponQualityGrade);

            lblFight.text = "战斗力：";
            // Below max level the label shows the gain of the next level, next minus current, e.g.
            // firePower 120 to 132 shows 12; a zero gain hides the label and its arrow.
            if (tmp_data.WeaponLv < tmp_data.WeaponMaxLv)
            {
                ShowOrHideTheFuckingAttr(attrLabel2[0], tmp_data.nextAttr.firePower - tmp_data.curAttr.firePower);
                ShowOrHideTheFuckingAttr(attrLabel2[1], tmp_data.nextAttr.magazineSize - tmp_data.curAttr.magazineSize);
                ShowOrHideTheFuckingAttr(attrLabel2[2], tmp_data.nextAttr.crit - tmp_data.curAttr.crit, true);
                ShowOrHideTheFuckingAttr(attrLabel2[3], tmp_data.nextAttr.fireRate - tmp_data.curAttr.fireRate);
                ShowOrHideTheFuckingAttr(attrLabel2[4], tmp_data.nextAttr.reloadSpeed - tmp_data.curAttr.reloadSpeed);

                gold.gameObject.SetActive(true);
                // An unaffordable cost is shown with the [FF0000] color tag in front of the
                // number.
                upPrice.text = CurrencyMgr.Instance.CanCostGold(tmp_data.LevelUpCostNum) ? tmp_data.LevelUpCostNum + "" : "[FF0000]" + tmp_data.LevelUpCostNum;
                afterBuy.transform.Find("levelup").gameObject.SetActive(true);
                objp.SetActive(true);
            }
            else
            {
                // At max level all five gain labels and their arrows are hidden and the max sprite
                // replaces the level-up price.
                for (int i = 0; i < 5; i++)
                {
                    attrLabel2[i].gameObject.SetActive(false);
                    attrLabel2[i].transform.parent.Find("arrow").gameObject.SetActive(false);
                }
                max.gameObject.SetActive(true);
                afterBuy.transform.Find("levelup").gameObject.SetActive(false);
                objp.SetActive(false);
            }

            // Below the top quality grade the advance material bar uses the first cost entry of
            // curAttr.weaponQualityCostNum; at the top grade the advance controls are hidden and
            // spr_S is shown.
            if (tmp_data.WeaponQualityGrade < tmp_data.WeaponMaxQualityGrade)
            {
                objm.transform.Find("slider/lbl_left").GetComponent<UILabel>().text = ItemMgr.Instance.GetItemNum((int)GoodsFactory.GetCostGoods(tmp_data.curAttr.weaponQualityCostNum)[0].GoodsID) + "";
                objm.transform.Find("slider/lbl_right").GetComponent<UILabel>().text = GoodsFactory.GetCostGoods(tmp_data.curAttr.weaponQualityCostNum)[0].Number + "";

                // Same clamp as the grid bar: owned count over required count, capped at 1.
                float rate = (float)ItemMgr.Instance.GetItemNum((int)GoodsFactory.GetCostGoods(tmp_data.curAttr.weaponQualityCostNum)[0].GoodsID) / (int)GoodsFactory.GetCostGoods(tmp_data.curAttr.weaponQualityCostNum)[0].Number;
                if (rate > 1f)
                    rate = 1f;
                objm.transform.Find("slider").GetComponent<UISlider>().value = rate;
                objm.SetActive(true);
                afterBuy.transform.Find("advance").gameObject.SetActive(true);
                afterBuy.transform.Find("spr_S").gameObject.SetActive(false);

            }
            else
            {
                afterBuy.transform.Find("advance").gameObject.SetActive(false);
                afterBuy.transform.Find("spr_S").gameObject.SetActive(true);
                objm.SetActive(false);
            }

            afterBuy.SetActive(true);
            attrLabel[0].text = tmp_data.curAttr.firePower.ToString();
            attrLabel[1].text = tmp_data.curAttr.magazineSize.ToString();
            // Crit is formatted as a percentage with one decimal, e.g. 0.125 becomes 12.5%.
            attrLabel[2].text = tmp_data.curAttr.crit.ToString("0.0%");
            attrLabel[3].text = tmp_data.curAttr.fireRate.ToString();
            attrLabel[4].text = tmp_data.curAttr.reloadSpeed.ToString();

            attrLabel3[0].text = tmp_data.maxAttr.firePower.ToString();
            attrLabel3[1].text = tmp_data.maxAttr.magazineSize.ToString();
            attrLabel3[2].text = tmp_data.maxAttr.crit.ToString("0.0%");
            attrLabel3[3].text = tmp_data.maxAttr.fireRate.ToString();
            attrLabel3[4].text = tmp_data.maxAttr.reloadSpeed.ToString();

            // Clears the selected item's dot once neither upgrading nor advancing is possible,
            // matching the rule createDownItems uses.
            if (!GunMgr.Instance.CanPremiumGun((int)tmp_data.UniqueID) && !GunMgr.Instance.CanUpgradeGun((int)tmp_data.UniqueID))
            {
                go.transform.Find("dot").gameObject.SetActive(false);
            }
            #endregion
        }
        #endregion

        #region 没有
        else
        {
            subTitleOne.text = "枪械合成";
            subTitleTwo.text = "枪械获取";
            buy.gameObject.SetActive(true);
            afterBuy.SetActive(false);
            lblLevel.gameObject.SetActive(false);

            // GetGunById supplies a GunData for a weapon not yet owned, read here only for its
            // stats, combat power and quality grade.
            GunData newData = GunMgr.Instance.GetGunById(data.id);

            //战斗力 名字 颜色
            fightValue.text = SetStringColor(newData.curCombatPower + "", (int)newData.WeaponQualityGrade);
            lblName.text = SetStringColor(data.weaponName, (int)newData.WeaponQualityGrade);
            lblFight.text = SetStringColor("战斗力：", (int)newData.WeaponQualityGrade);

            //数量
            float cur_num = ItemMgr.Instance.GetItemNum((int)GoodsFactory.GetCostGoods(newData.WeaponConfig.weaponPieces)[0].GoodsID);
            float need_num = (int)GoodsFactory.GetCostGoods(newData.WeaponConfig.weaponPieces)[0].Number;
            objm.transform.Find("slider/lbl_left").GetComponent<UILabel>().text = cur_num.ToString();
            objm.transform.Find("slider/lbl_right").GetComponent<UILabel>().text = need_num.ToString();

            float rate = cur_num / need_num;
            if (rate > 1f)
                rate = 1f;
            objm.transform.Find("slider").GetComponent<UISlider>().value = rate;

            // The create button appears only once enough pieces are held, e.g. 7 of 10 hides it
            // and shows the sibling node instead.
            if (cur_num < need_num)
            {
                objm.transform.parent.Find("fuck").gameObject.SetActive(true);
                weaponCreate.gameObject.SetActive(false);
            }
            else
            {
                objm.transform.parent.Find("fuck").gameObject.SetActive(false);
                weaponCreate.gameObject.SetActive(true);
            }

            objm.SetActive(true);
            //attr
            attrLabel[0].text = newData.curAttr.firePower.ToString();
            attrLabel[1].text = newData.curAttr.magazineSize.ToString();
            attrLabel[2].text = newData.curAttr.crit.ToString("0.0%");
            attrLabel[3].text = newData.curAttr.fireRate.ToString();
            attrLabel[4].text = newData.curAttr.reloadSpeed.ToString();

            //ajust fuck
            for (int i = 0; i < 5; i++)
            {
                attrLabel2[i].gameObject.SetActive(false);
                attrLabel2[i].transform.parent.Find("arrow").gameObject.SetActive(false);
            }

            attrLabel3[0].text = newData.maxAttr.firePower.ToString();
            attrLabel3[1].text = newData.maxAttr.magazineSize.ToString();
            attrLabel3[2].text = newData.maxAttr.crit.ToString("0.0%");
            attrLabel3[3].text = newData.maxAttr.fireRate.ToString();
            attrLabel3[4].text = newData.maxAttr.reloadSpeed.ToString();

            // The goods unit picks the currency sprite: 8 shows the RMB sprite, 2 gold and 1
            // diamond; other units only log. With no goods entry the price block stays hidden from
            // ItemInit.
            Goods tmp_goods = ConfigDataHelper.GetConfigDataById<Goods>(Goods.tableName, data.goodsId);
            if (tmp_goods != null)
            {
                if (tmp_goods.unit == 8)
                {
                    RMB.gameObject.SetActive(true);
                }
                else if (tmp_goods.unit == 2)
                {
                    gold.gameObject.SetActive(true);
                }
                else if (tmp_goods.unit == 1)
                {
                    diamond.gameObject.SetActive(true);
                }
                else
                {
                    Debugger.Log("Please enter the true kind of price in DataBase!");
                }
                upPrice.text = tmp_goods.price.ToString();
                objp.SetActive(true);
            }

        }

        #endregion
    }

    /// <summary>
    /// Shows a stat gain with its arrow, or hides both when the gain is exactly zero; percent uses
    /// the same one-decimal percentage format as crit.
    /// </summary>
    private void ShowOrHideTheFuckingAttr(UILabel label, float value, bool percent = false)
    {
        if (value == 0)
        {
            label.gameObject.SetActive(false);
            label.transform.parent.Find("arrow").gameObject.SetActive(false);
        }
        else
        {
            label.gameObject.SetActive(true);
            label.transform.parent.Find("arrow").gameObject.SetActive(true);
            if (percent)
            {
                label.text = value.ToString("0.0%");
            }
            else
            {
                label.text = value.ToString();
            }
        }
    }

    /// <summary>
    /// Resets the price row and max markers before OnClickShow decides which of them to show.
    /// </summary>
    private void ItemInit()
    {
        max.gameObject.SetActive(false);
        objp.SetActive(false);
        RMB.gameObject.SetActive(false);
        gold.gameObject.SetActive(false);
        diamond.gameObject.SetActive(false);

        afterBuy.transform.Find("spr_S").gameObject.SetActive(false);
    }

    /// <summary>
    /// Base setup runs before InitComp, which wires everything and builds the first grid.
    /// </summary>
    void Awake()
    {
        base.Awake();
        InitComp();
    }

    /// <summary>
    /// Spins the model 0.7 degrees per frame around the world up axis through its renderer's bounds
    /// center, so the speed depends on frame rate, e.g. 42 degrees a second at 60 frames.
    /// </summary>
    void Update()
    {
        if (uiGun != null)
        {
            if (uiGun.CurGunModel != null)
            {
                uiGun.CurGunModel.transform.RotateAround(curGunRenderer.bounds.center, Vector3.up, 0.7f);
            }
        }
    }
}
