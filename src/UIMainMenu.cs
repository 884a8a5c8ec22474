/*
 * Builds and runs the main lobby screen. Awake calls InitComp, which finds child widgets by path,
 * wires click handlers, sets the red dots, currency, combat value and gift buttons, and creates
 * the 3D player preview. Awake then shows the lock overlays for locked modes. Most clicks open
 * another screen through a manager's LoadUI, passing a callback that closes this menu and lifts
 * the input block set just before. The two ranked modes instead send a network request, and the
 * screen is opened later by the reply handler. OnEnable and OnDisable pair the network and
 * Messenger listeners, so replies and data updates reach this instance only while it is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using rallario;

public class UIMainMenu : UIBase
{
    /// <summary>
    /// Values stored in GameTypeDict against the four mode buttons; OnClickGameType switches on
    /// them.
    /// </summary>
    private enum GameMode
    {
        StoryMode,
        ChaMode,
        AthMode,
        PvpMode
    }

    /// <summary>
    /// equipment, shop, weapon, setting, sign, giftGrid and the six gift buttons are reassigned by
    /// child path in InitComp, so any inspector value is overwritten. The other public references
    /// are not looked up here and must already be set before Awake.
    /// </summary>
    public UIButton equipment;
    public UIButton shop;
    public UIButton weapon;
    public UIButton setting;
    public UIButton sign;
    public UIButton storyBtn;
    public UIButton chaBtn;
    /// <summary>
    /// Each lock overlay is set once in Awake from IsGameModeUnlck with needTip false; nothing in
    /// this class refreshes them later.
    /// </summary>
    public GameObject chaLockGo;
    public UIButton athBtn;
    public GameObject athLockGo;
    public UIButton pvpBtn;
    public GameObject pvpLockGo;
    public GameObject btnVipGift;
    public GameObject btnNewGift;
    public GameObject btnQiangshen;
    public GameObject btnLeishen;
    public GameObject btnHeilong;
    public GameObject btnJiatelin;
    public UIGrid giftGrid;
    public UITop uitop;
    /// <summary>
    /// Child area that turns drags into preview rotation and clicks into the show animation.
    /// </summary>
    Transform dragPlayer;
    /// <summary>
    /// Created in InitComp and unloaded with UnInitialize before the menu hands over to most other
    /// screens.
    /// </summary>
    UIPlayer curPlayer;

    /// <summary>
    /// Rotation target for RotatePlayer; the preview is parented under it through Initialize.
    /// </summary>
    GameObject heroParent;

    UILabel combat;

    /// <summary>
    /// Lets one shared click handler tell the mode buttons apart by the clicked GameObject. Add
    /// throws on a duplicate key, so InitComp must run only once per instance.
    /// </summary>
    Dictionary<GameObject, GameMode> GameTypeDict = new Dictionary<GameObject, GameMode>();
    /// <summary>
    /// Must finish before anything touches curPlayer, sign or the gift buttons; Awake relies on it
    /// having assigned sign.
    /// </summary>
    private void InitComp()
    {
        UIHelper.AddClickCallbackSelf(storyBtn.gameObject.transform, OnClickGameType);
        UIHelper.AddClickCallbackSelf(chaBtn.gameObject.transform, OnClickGameType);
        UIHelper.AddClickCallbackSelf(athBtn.gameObject.transform, OnClickGameType);
        UIHelper.AddClickCallbackSelf(pvpBtn.gameObject.transform, OnClickGameType);
        UIHelper.AddClickCallback(transform, "fight/moregame", OnClickMoveGame);

        GameTypeDict.Add(storyBtn.gameObject, GameMode.StoryMode);
        GameTypeDict.Add(chaBtn.gameObject, GameMode.ChaMode);
        GameTypeDict.Add(athBtn.gameObject, GameMode.AthMode);
        GameTypeDict.Add(pvpBtn.gameObject, GameMode.PvpMode);

        // SubComponentGet looks up the component by its type name string, so the result is cast
        // back to UIButton.
        equipment = (UIButton)UIHelper.SubComponentGet(transform, "base/btn_equipment", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(equipment.gameObject.transform, OnClickOther);

        shop = (UIButton)UIHelper.SubComponentGet(transform, "base/btn_shop", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(shop.gameObject.transform, OnClickOther);

        weapon = (UIButton)UIHelper.SubComponentGet(transform, "base/btn_weapon", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(weapon.gameObject.transform, OnClickOther);

        setting = (UIButton)UIHelper.SubComponentGet(transform, "btn_setting", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(setting.gameObject.transform, OnClickOther);

        sign = (UIButton)UIHelper.SubComponentGet(transform, "GiftGrid/btn_sign", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(sign.gameObject.transform, OnClickOther);

        // Task and role are routed only through OnClickOther's switch on GameObject name, so these
        // objects must keep the names btn_task and btn_role.
        UIHelper.AddClickCallback(transform, "base/btn_task", OnClickOther);
        UIHelper.AddClickCallback(transform, "base/btn_role", OnClickOther);

        // Transform.Find returns null for a missing path, so any renamed child makes the following
        // .gameObject or GetComponent access throw during Awake.
        giftGrid = transform.Find("GiftGrid").GetComponent<UIGrid>();
        btnVipGift = transform.Find("GiftGrid/btnVipGift").gameObject;
        btnNewGift = transform.Find("GiftGrid/btnNewGift").gameObject;
        btnQiangshen = transform.Find("GiftGrid/btnQiangshen").gameObject;
        btnLeishen = transform.Find("GiftGrid/btnLeishen").gameObject;
        // These two sit under GiftGrid_2, which is never repositioned here; only GiftGrid is laid
        // out again after visibility changes.
        btnHeilong = transform.Find("GiftGrid_2/btnHeilong").gameObject;
        btnJiatelin = transform.Find("GiftGrid_2/btnJiatelin").gameObject;
        UIHelper.AddClickCallbackSelf(btnVipGift.transform,OnBuyVIPGift);
        UIHelper.AddClickCallbackSelf(btnNewGift.transform, OnBuyNewGift);
        UIHelper.AddClickCallbackSelf(btnQiangshen.transform, OnBuyQiangshen);
        UIHelper.AddClickCallbackSelf(btnLeishen.transform, OnBuyLeishen);
        UIHelper.AddClickCallbackSelf(btnHeilong.transform, OnBuyHeilong);
        UIHelper.AddClickCallbackSelf(btnJiatelin.transform, OnJiatelin);
        //武器红点
        bool g = GunMgr.Instance.CanCompoundGun() || GunMgr.Instance.CanPremiumOrUpgrade();
        weapon.transform.Find("dot").gameObject.SetActive(g);
        //委托红点
        bool t = TaskMgr.Instance.canGetCount>0;
        transform.Find("base/btn_task/dot").gameObject.SetActive(t);
        heroParent = UIHelper.Child(transform, "panel_charactor").gameObject;

        curPlayer = new UIPlayer();

        PlayerDataComp playerDataComp = DataCenter.Instance.GetPlayerDataComp();
        curPlayer.Initialize(playerDataComp.GetConfigID(), heroParent, playerDataComp,550);
        // Shows the equipped Regula-type gun's model; OnDataUpdate repeats this so a changed gun
        // appears without reopening the menu.
        curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);

        dragPlayer = transform.Find("drag_player");
        // The same object drives two gestures: horizontal drag rotates heroParent, and a tap
        // replays the show animation.
        UIEventListener.Get(dragPlayer.gameObject).onDrag = RotatePlayer;
        UIEventListener.Get(dragPlayer.gameObject).onClick = PlayerShowAnimtion;

        uitop.RefreshGold(CurrencyMgr.Instance.Gold);
        uitop.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        combat = transform.Find("fight/Sprite/Label").GetComponent<UILabel>();
        // Shown power is role combat plus equipped weapon combat; for example 1200 and 800 display
        // as "2000".
        combat.text = (RoleMgr.Instance.GetEquipRole().GetCombat() + GunMgr.Instance.GetEquipWeaponCombat()).ToString();
        // Each gift button is visible only while CanBuyGoods is true for its goods id, and each
        // uses the same id as its buy handler. For example, btnVipGift uses 17 both here and in
        // OnBuyVIPGift. OnDataUpdate repeats these six checks.
        btnVipGift.SetActive(BuyMgr.Instance.CanBuyGoods(17));
        btnNewGift.SetActive(BuyMgr.Instance.CanBuyGoods(18));
        btnQiangshen.SetActive(BuyMgr.Instance.CanBuyGoods(28));
        btnLeishen.SetActive(BuyMgr.Instance.CanBuyGoods(27));
        btnHeilong.SetActive(BuyMgr.Instance.CanBuyGoods(35));
        btnJiatelin.SetActive(BuyMgr.Instance.CanBuyGoods(36));
        // Lays the grid out again after the visibility changes above.
        giftGrid.Reposition();
        // When the hall sets ReturnMain, the show animation plays once on arrival and the flag is
        // cleared so the next Awake does not replay it.
        if (HallSys.Instance.ReturnMain)
        {
            PlayerShowAnimtion(null);
            HallSys.Instance.ReturnMain = false;
        }
        SdkSys.Instance.RequestPush("enterPush", LevelSys.Instance.GetCurLevelID().ToString());
    }

    /// <summary>
    /// Each buy handler follows the same pattern with its own goods id. It first tags the purchase
    /// source as MainUI for statistics. It then maps the id through GetTruePayPoint and asks the
    /// SDK for the payment popup, passing "main" and the normal level id.
    /// </summary>
    private void OnBuyHeilong(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(35), "main", LevelPatternMgr.Instance.GetNormalLevelID());
    }

    private void OnClickMoveGame(GameObject go)
    {
        SdkSys.Instance.ShowMoreGames();
    }
    private void OnJiatelin(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(36), "main", LevelPatternMgr.Instance.GetNormalLevelID());
    }

    /// <summary>
    /// 人物演示动画
    /// </summary>
    /// <param name="go"></param>
    private void PlayerShowAnimtion(GameObject go)
    {
        // Passes this menu to the preview, which needs the owning UI to run its animation.
        curPlayer.PlayUIAnimation(this);
    }

    /// <summary>
    /// 强神砸金蛋
    /// </summary>
    /// <param name="go"></param>
    private void OnBuyQiangshen(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(28), "main", LevelPatternMgr.Instance.GetNormalLevelID());
    }

    /// <summary>
    /// 雷神砸金蛋
    /// </summary>
    /// <param name="go"></param>
    private void OnBuyLeishen(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(27), "main", LevelPatternMgr.Instance.GetNormalLevelID());
    }

    /// <summary>
    /// 新手大礼包
    /// </summary>
    /// <param name="go"></param>
    private void OnBuyNewGift(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(18), "main", LevelPatternMgr.Instance.GetNormalLevelID());
    }

    /// <summary>
    /// VIP特权礼包
    /// </summary>
    /// <param name="go"></param>
    private void OnBuyVIPGift(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(17), "main", LevelPatternMgr.Instance.GetNormalLevelID());
    }

    /// <summary>
    /// 旋转人物
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    private void RotatePlayer(GameObject go, Vector2 delta)
    {
        // Turns around Y by the negated horizontal drag: a drag with delta.x = 10 rotates
        // heroParent by -10 degrees.
        heroParent.transform.Rotate(0, -delta.x, 0);
    }
   /// <summary>
   /// 模式选择
   /// </summary>
   /// <param name="go"></param>
    private void OnClickGameType(GameObject go)
    {
        // Clicks from objects not registered in GameTypeDict are ignored.
        if (GameTypeDict.ContainsKey(go))
        {
            // Handed to the next screen's LoadUI. It closes the main menu and releases the input
            // block that each branch sets just before loading.
            var call = new Action(() =>
            {
                HallSys.Instance.CloseMainUI();
                UIManager.Instance.BlockInput(false);
            });

            GameMode gameMode = GameTypeDict[go];
            switch (gameMode)
            {
                case GameMode.StoryMode:
                    {
                        // Story mode has no lock check. The preview is unloaded and input is
                        // blocked before loading, so a second click cannot start another
                        // transition.
                        curPlayer.UnInitialize();
                        SoundMgr.Instance.PlayClip("Click");
                        UIManager.Instance.BlockInput(true);
                        UIStoryLevelMgr.Instance.LoadUI(call);
                    }
                    break;
                case GameMode.ChaMode:
                    {
                        SoundMgr.Instance.PlayClip("Click");
                        // The click sound plays even when the mode is locked. In that case
                        // IsGameModeUnlck shows its tip and nothing else happens.
                        if (IsGameModeUnlck(150101))
                        {
                            curPlayer.UnInitialize();
                            UIManager.Instance.BlockInput(true);
                            ChalenMgr.Instance.LoadUI(call);
                        }
                    }
                    break;
                case GameMode.AthMode:
                    {
                        SoundMgr.Instance.PlayClip("Click");
                        //强神之路
                        if (IsGameModeUnlck(140101))
                        {
                            // New users first get a random-name request, whose reply only opens
                            // the change-name popup in OnRandNameCallBack. Other users get a rank
                            // query for entries 1 to 5, and the mode screen opens from
                            // OnQueryRankRes.
                            if (UserMgr.Instance.IsNewUser())
                            {
                                Net.HttpHelper.HH.SendMsg(CSCmdType.CS_RAND_NAME_REQ, new CSRandNameReq() { Sex = 1 });
                            }
                            else
                            {
                                var req = new CSQueryRankReq();
                                // rank_type 2 does not match OnQueryRankRes's check for 1, so the
                                // reply opens EndlessMgr's screen.
                                req.rank_type = 2;
                                req.start = 1;
                                req.end = 5;
                                Net.HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, req);
                            }
                        }
                    }
                    break;
                case GameMode.PvpMode:
                    {
                        SoundMgr.Instance.PlayClip("Click");

                        if (IsGameModeUnlck(160101))
                        {
                            if (UserMgr.Instance.IsNewUser())
                            {

                                Net.HttpHelper.HH.SendMsg(CSCmdType.CS_RAND_NAME_REQ, new CSRandNameReq() { Sex = 1 });
                            }
                            else
                            {
                                var req = new CSQueryRankReq();
                                // rank_type 1 is the value OnQueryRankRes checks to open
                                // PVPRankMgr's screen.
                                req.rank_type = 1;
                                req.start = 1;
                                req.end = 5;
                                Net.HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, req);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns true when IsUnlockAllMode reports true, or when the level's unlock1 prerequisite has
    /// been completed. For example, clicking the challenge button checks 150101's unlock1 level.
    /// needTip false, as Awake passes, decides silently; clicks use the default and show a tip when
    /// locked.
    /// </summary>
    public bool IsGameModeUnlck(int levelID, bool needTip = true)
    {
        if (GM.Instance.IsUnlockAllMode())
            return true;

        LevelAttr cfg = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, levelID);
        if (cfg.unlock1 != -1 && LevelPatternMgr.Instance.IslevelSuccess(cfg.unlock1))
        {
            return true;
        }
        if (cfg.unlock1 != -1)
        {
            LevelAttr unlockCfg = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, cfg.unlock1);
            if (needTip)
                TipMgr.Instance.setTipInfo("通关" + unlockCfg.name + "解锁");
        }
        return false;
    }

    protected override void Awake()
	{
		// base.Awake runs first, then InitComp, then the overlays. The overlays use the same level
		// ids as OnClickGameType, so a locked overlay and a blocked click agree.
		base.Awake ();
        InitComp();
        chaLockGo.SetActive(!IsGameModeUnlck(150101,false));
        athLockGo.SetActive(!IsGameModeUnlck(140101, false));
        pvpLockGo.SetActive(!IsGameModeUnlck(160101, false));
        sign.gameObject.SetActive(SignMgr.Instance.isShow);
        // Announces that the main menu has finished loading.
        Messenger.Broadcast<string>("MSG_LOAD_MAIN_FINISH", "MSG_LOAD_MAIN_FINISH");

    }

    /// <summary>
    /// Routes by GameObject name, so a button renamed in the scene falls into default and its click
    /// does nothing.
    /// </summary>
    void OnClickOther(GameObject go)
    {
        // Used only by the branches that pass it to LoadUI; setting and sign open their screens
        // without it, so the menu stays open beneath them.
        var call = new Action(() =>
        {
            HallSys.Instance.CloseMainUI();
            UIManager.Instance.BlockInput(false);
        });

        switch (go.name)
        {
            case "btn_equipment":
                {
                    // Equipment, shop and weapon unload the preview and block input before
                    // loading; task and role pass call but do neither.
                    curPlayer.UnInitialize();
                    SoundMgr.Instance.PlayClip("Click");
                    UIManager.Instance.BlockInput(true);
                    BackpackMgr.Instance.LoadUI(call);
                }
                break;
            case "btn_shop":
                {
                    // Shop and weapon also record the click under the button's name.
                    DataStatistics.StatisticsClikButton(go.name);
                    curPlayer.UnInitialize();
                    SoundMgr.Instance.PlayClip("Click");
                    UIManager.Instance.BlockInput(true);
                    UIShopMgr.Instance.LoadUI(call);
                }
                break;
            case "btn_weapon":
                {
                    DataStatistics.StatisticsClikButton(go.name);
                    curPlayer.UnInitialize();
                    SoundMgr.Instance.PlayClip("Click");
                    UIManager.Instance.BlockInput(true);
                    StorageMgr.Instance.LoadUI(call);
                }
                break;
            case "btn_setting":
                {
                    SoundMgr.Instance.PlayClip("Click");                
                    MainSettingMgr.Instance.LoadUI();
                }
                break;
            case "btn_sign":
                {
                    SoundMgr.Instance.PlayClip("Click");
                    // Requests server time alongside opening the sign screen; SeverTime passes the
                    // reply's timestamp to SignMgr.SetToday.
                    Net.HttpHelper.HH.SendMsg(CSCmdType.GET_SERVER_TIME_REQ,new GetServerTimeReq ());
                    SignMgr.Instance.LoadUI(); 
                }
                break;
            case "btn_task":
                {
                    // Daily tasks are checked before the jobs screen opens.
                    TaskMgr.Instance.DectDailyTask();
                    SoundMgr.Instance.PlayClip("Click");
                    UIJobsMgr.Instance.LoadUI(call);
                }
                break;
            case "btn_role"://装备角色
                {
                    SoundMgr.Instance.PlayClip("Click");
                    UIRoleMgr.Instance.LoadUI(call);
                }
                break;
            default:
                break;
        }
    }
    void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same method, so disabled or
        // destroyed menus stop receiving replies.
        Net.HttpHelper.HH.AddListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
        Net.HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
        Net.HttpHelper.HH.AddListener(CSCmdType.GET_SERVER_TIME_RES, SeverTime);
        Messenger.AddListener("MSG_DATA_UPDATE", OnDataUpdate);
        Messenger.AddListener("MSG_UP_TASK_UI", UpDataTaskGetCount);
    }

    void OnDisable()
    {
        Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
        Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
        Net.HttpHelper.HH.RemoveListener(CSCmdType.GET_SERVER_TIME_RES, SeverTime);
        Messenger.RemoveListener("MSG_DATA_UPDATE", OnDataUpdate);
        Messenger.RemoveListener("MSG_UP_TASK_UI", UpDataTaskGetCount);
    }

    /// <summary>
    /// Also the MSG_UP_TASK_UI handler, keeping the task dot in step with canGetCount.
    /// </summary>
    public void UpDataTaskGetCount()
    {
        //委托红点
        bool t = TaskMgr.Instance.canGetCount > 0;
        transform.Find("base/btn_task/dot").gameObject.SetActive(t);
    }

    private void SeverTime(Net.Message msg)
    {
        // A null message or body is ignored.
        if (msg == null) return;
        GetServerTimeRes res = msg.Body<GetServerTimeRes>();
        if (res == null) return;
        SignMgr.Instance.SetToday(Extension.CommonGfx.UnGfx.ConvertIntDateTime(res.cur_timestamp_ins));
    }

    /// <summary>
    /// MSG_DATA_UPDATE handler; it refreshes gift visibility and the preview gun, then lays out the
    /// gift grid again.
    /// </summary>
    private void OnDataUpdate()
    {
        btnVipGift.SetActive(BuyMgr.Instance.CanBuyGoods(17));
        btnNewGift.SetActive(BuyMgr.Instance.CanBuyGoods(18));
        btnQiangshen.SetActive(BuyMgr.Instance.CanBuyGoods(28));
        btnLeishen.SetActive(BuyMgr.Instance.CanBuyGoods(27));
        btnHeilong.SetActive(BuyMgr.Instance.CanBuyGoods(35));
        btnJiatelin.SetActive(BuyMgr.Instance.CanBuyGoods(36));
        curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);
        giftGrid.repositionNow = true;
        giftGrid.Reposition();
    }

    private void OnQueryRankRes(Net.Message msg)
    {
        if (msg == null) return;
        var call = new Action(() =>
        {
            HallSys.Instance.CloseMainUI();
            UIManager.Instance.BlockInput(false);
        });
        // A null body is ignored; call is simply discarded in that case.
        CSQueryRankRes res = msg.Body<CSQueryRankRes>();
        if (res == null) return;
        // 1 is the value sent by PvpMode; any other value, including AthMode's 2, opens the
        // endless screen. Both branches unload the preview and block input first.
        if (res.rank_type == 1)
        {
            curPlayer.UnInitialize();
            UIManager.Instance.BlockInput(true);
            PVPRankMgr.Instance.LoadUI(call, res);
        }
        else
        {
            curPlayer.UnInitialize();
            UIManager.Instance.BlockInput(true);
            EndlessMgr.Instance.LoadUI(call, res);
        }
    }

    private void OnRandNameCallBack(Net.Message msg)
    {
        if (msg == null) return;
        CSRandNameRes res = msg.Body<CSRandNameRes>();
        if (res == null) return;
        // Opens the change-name popup filled with the server's suggested name; the mode screen is
        // not opened from here.
        POPMgr.POPWindow(POPMgr.POPTYPE.ChangeName, new string[] { res.Name });
    }

}
