/*
 * Drives the in-battle HUD for the local player. Awake caches child widgets by path, wires buttons
 * to PlayerControlsMobile handlers and subscribes to Messenger messages and static events, and
 * OnDestroy removes the same set. SetBlackBoard supplies the player's AgentBlackBoard; Update does
 * nothing until it is set, while InitStatus and UIfresh read it unguarded, so it must come before
 * MSG_BATTLEUI_INITED. Each frame, Update updates the objective arrow, the enemy close-up trigger,
 * the dangerous-enemy frame and health bar, reload progress and the fire icon. FixedUpdate handles
 * the escorted tank's prompts and gold, plus the boss bar. IsNewBranch, UpdateBranch and
 * OnBranchFinish form a pause, show and resume cycle around an enemy close-up.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LuaInterface;
using UnityEngine;
using System;

/// <summary>
/// The HUD component; Awake and OnDestroy call into UIBase first.
/// </summary>
public class UIBattle : UIBase
{
    /// <summary>
    /// World position the direction arrow points at. Vector3.zero means no target, and UpdateDirect
    /// stops before drawing distance or rotation.
    /// </summary>
    public Vector3 Aim { get; set; }
    public UITask taskPanel;
    public Rocker RockerMove;
    public Rocker BtnFire;
    public UIButton BtnReload;
    public UIButton BtnChangeGun;
    public weapon_select Weapon_Selection;
    public UIDefSwitch View_Toggle;
    public TimeCount timeCount;
    public player_status PlayerStatus;
    public MuzzleSight Sight;
    public UIReload Reload;
    public GameObject prompt1; //对位置的提示
    public UIPrompt prompt2; //经过点的提示
    public UIBloodItem bloodCar;
    public Branch branch;
    public UISprite success;
    public UISprite fail;
    public GameObject EndlessHint;// 无尽模式中开启二倍奖金
    public BloodBoss bossBlood;
    public UITargetTip targetTip;
    public UITargetFinish targetFinish;
    public UITargetDialogue targetDialogue;
    public UILabel lblLevelTarget;
    public UIPanel blood;
    public GameObject objInputWidget;
    public UIPanel Combo;
    public GameObject Boom;
    public GameObject Sniper;  // 狙击手
    public GameObject VehiclerBigGun;
    public GameObject VehiclerSmallGun;//坦克、战斗机 加箭头框
    public GameObject HUDRoot;
    public GameObject BtnEnterVehicler;
    public GameObject BtnExitVehicler;
    private UIDefSwitch  AutoFireSwitch;  //自动开火开关

    private AgentBlackBoard BlackBoard;
    /// <summary>
    /// Input-panel buttons that were active when Awake ran. UIfresh only ever toggles these, so a
    /// child that starts inactive is never shown by vehicle mode changes.
    /// </summary>
    private List<UIButton> inputPanelBtn = new List<UIButton>();
    /// <summary>
    /// Enemy waiting for its close-up, set by IsNewBranch. UpdateBranch polls it each frame until
    /// it is on screen, and OnBranchFinish clears it.
    /// </summary>
    private Agent VisibleBranch;
    private PlayerAttr playerAttr;
    private EnemyCloseup VisibleEnemyCloseConfig;
    private GameObject frame;
    private GameObject danger;
    private GameObject direct;
    private UILabel itemMedical;
    private UILabel directLabel;
    private UILabel itemBombNumLabel;//炸弹数量
    public UILabel highScore;
    public UILabel lastScore;
    public GameObject gold;
    public GameObject treasure;
    public UILabel endlessWave;
    public UILabel endlessTime;
    /// <summary>
    /// Last whole-metre distance written to directLabel. Starting at -1 forces the first
    /// UpdateDirect call to write the label.
    /// </summary>
    int directLen = -1;
    /// <summary>
    /// Set while a reload is running, so Reload.Close and Sight.Show run once, on the first frame
    /// after the reload ends, rather than every frame.
    /// </summary>
    private bool bReloadProj = true;
    private UIButton BtnShowTask;
    private UISprite arrowTask;
    private TweenPosition tp;

    /// <summary>
    /// Zoom factors indexed by index, which ChangeFOVAngle(GameObject) cycles through 0, 1, 2.
    /// </summary>
    float[] times = new float[] { 2, 1f, 1.5f };
    private GameObject SniperClose;
    private GameObject SniperZoom;
    int index;
    /// <summary>
    /// //////////////** ///// 测试 滑动速度 *////////////////
    /// </summary>
    public static int MaxSpeed = 1;
    public static int LerpValue = 1;
    public static int SmoothValue = 1;
    public static float LineValue = 1f;
    public GameObject add;
    public GameObject del;
    public GameObject value;

    public GameObject Tadd;
    public GameObject Tdel;
    public GameObject Tvalue;//观看分辨率
    public static float Tscope = 0f;

    public GameObject Ladd;
    public GameObject Ldel;
    public GameObject Lvalue;

    public GameObject Smoothadd;
    public GameObject Smoothdel;
    public GameObject SmoothLabel;
    public GameObject Lineadd;
    public GameObject Linedel;
    public GameObject LineLabel;
    /// <summary>
    /// Weapon ID whose fire icon is currently shown. Starting at -1 makes the first non-reloading
    /// frame set the icon.
    /// </summary>
    int LastWeaponID = -1;
    /// <summary>
    /// IDs of warning zones currently entered. The danger overlay stays solid while this list is
    /// non-empty.
    /// </summary>
    private List<int> earlyWarnings = new List<int>();
    private UIFullScreenEfx fullScreenEfx;

    /// <summary>
    /// True until prompt2 has been given the tank's path once in FixedUpdate.
    /// </summary>
    bool init = true;
    #region Unity

    void Awake()
    {

        // Runs before the lookups. Transform.Find returns null for a missing path, so any renamed
        // child makes the following .gameObject access throw.
        base.Awake();
        frame = transform.Find("NormalEffect/frame").gameObject;
        danger = transform.Find("NormalEffect/danger").gameObject;
        direct = transform.Find("NormalEffect/direct").gameObject;
        timeCount = UIHelper.SubComponentGet<TimeCount>(transform, "sprite_timeBG/timecount");
        Weapon_Selection = UIHelper.SubComponentGet<weapon_select>(transform, "weapon");
        objInputWidget = UIHelper.Child(transform, "inputpanel").gameObject;
        targetTip = UIHelper.SubComponentGet<UITargetTip>(transform, "TargetPanel/tip");
        targetFinish = UIHelper.SubComponentGet<UITargetFinish>(transform, "TargetPanel/finish");
        targetDialogue = UIHelper.SubComponentGet<UITargetDialogue>(transform, "TargetPanel/dialogue");
        Boom = UIHelper.Child(transform, "NormalEffect/boom").gameObject;
        Sniper = UIHelper.Child(transform, "NormalEffect/Sniper").gameObject;
        SniperClose = UIHelper.Child(transform, "NormalEffect/Sniper/btn_close").gameObject;
        SniperZoom = UIHelper.Child(transform, "NormalEffect/Sniper/btn_multiple").gameObject;
        // Collects buttons by their activeSelf state at this moment, before any vehicle switch has
        // hidden some of them.
        for (int i = 0; i < objInputWidget.transform.childCount; i++)
        {

            if (objInputWidget.transform.GetChild(i).gameObject.activeSelf)
            {
                inputPanelBtn.Add(objInputWidget.transform.GetChild(i).GetComponent<UIButton>());
            }
        }

        RockerMove = UIHelper.SubComponentGet<Rocker>(transform, "RockerMove");
        taskPanel = UIHelper.SubComponentGet<UITask>(transform, "task/anchor/taskMajor");
        BtnShowTask = UIHelper.SubComponentGet<UIButton>(transform, "task/anchor/btn_task");
        BtnFire = UIHelper.SubComponentGet<Rocker>(transform, "RockerFire");
        lblLevelTarget = UIHelper.SubComponentGet<UILabel>(transform, "LevelTarget");
        fullScreenEfx = GetComponentInChildren<UIFullScreenEfx>();

        // BtnReload, BtnChangeGun, BtnEnterVehicler, BtnExitVehicler and branch must be assigned
        // in the Inspector, because they are used here without null checks.
        UIEventListener.Get(BtnReload.gameObject).onClick = PlayerControlsMobile.OnReload;
        UIHelper.AddClickCallbackSelf(BtnChangeGun.transform, ChangeGun);
        UIHelper.AddClickCallback(transform, "inputpanel/btn_jump", PlayerControlsMobile.Jump);
        UIHelper.AddClickCallback(transform, "inputpanel/btn_squat", PlayerControlsMobile.Crouch);
        UIHelper.AddClickCallback(transform, "inputpanel/btn_props2", PlayerControlsMobile.UseItem);
        UIHelper.AddClickCallback(transform, "inputpanel/btn_bomb", PlayerControlsMobile.UseItem);

        itemMedical = UIHelper.SubComponentGet<UILabel>(transform, "inputpanel/btn_props2/Label");

        // Initial counts: item 1001 fills the medical label and item 1002 the bomb label.
        // OnBuyGoods and OnBattleItemUse refresh both later.
        itemMedical.text = ItemMgr.Instance.GetItemNum(1001).ToString();

        itemBombNumLabel = UIHelper.SubComponentGet<UILabel>(transform, "inputpanel/btn_bomb/Label");
        itemBombNumLabel.text = ItemMgr.Instance.GetItemNum(1002).ToString();
        directLabel = direct.GetComponentInChildren<UILabel>(true);

        UIHelper.AddClickCallbackSelf(BtnShowTask.transform, HideTask);

        tp = taskPanel.GetComponent<TweenPosition>();
        arrowTask = UIHelper.SubComponentGet<UISprite>(transform, "task/anchor/btn_task/Sprite");
        // Each time the task tween finishes in either direction, the toggle arrow flips 180
        // degrees so it points the other way.
        tp.AddOnFinished(() => { arrowTask.transform.Rotate(0, 0, 180); });
        UIHelper.AddClickCallback(transform, "btn_setting", OnClickSetting);

        UIEventListener.Get(BtnEnterVehicler).onClick = OnEnterVehicler;
        UIEventListener.Get(BtnExitVehicler).onClick = OnExitVehicler;
        UIEventListener.Get(SniperClose).onClick = CloseSniper;
        UIEventListener.Get(SniperZoom).onClick = ChangeFOVAngle;

        AutoFireSwitch = UIHelper.SubComponentGet<UIDefSwitch>(transform, "view_option");
        // The toggle starts from the EnableAutoFire cvar (default true), and later user changes go
        // through OnAutoFireSwitch.
        AutoFireSwitch.SetState(CVar.GetSafeCvar("EnableAutoFire", true).Boolean, OnAutoFireSwitch);
        // Every registration from here on is undone in OnDestroy. The static events at the end
        // would otherwise keep calling into a destroyed HUD.
        Messenger.AddListener("MSG_BATTLEUI_INITED", InitStatus);
        Messenger.AddListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
        Messenger.AddListener<bool, int>("MSG_EARLYWARNING_ISENTER", ShowDanger);
        Messenger.AddListener<Agent>("MSG_ENEMY_BORN", IsNewBranch);
        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.AddListener<bool>("MSG_AUTOFIRE_CONTROL", OnSetAutoFire);
        Messenger.AddListener<UIEfxType, float>("MSG_PLAY_UI_FULLSCREEN_EFX", OnFullScreenEfx);
        Messenger.AddListener("MSG_DATA_UPDATE", OnBuyGoods);
        Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;
        Weapon_Selection.OnChangeGun += PlayerControlsMobile.OnChangeWeapon;
        AppearLensMgr.toFinishCall += branch.Show;
        Branch.Finish += OnBranchFinish;
    }
    #region 坦克警戒提示相关
    /// <summary>
    /// Only the owning player's revival rebuilds the status bar, and it reads from the stored
    /// BlackBoard rather than from the agent passed in.
    /// </summary>
    private void OnPlayerRelive(Agent agent)
    {
        if (agent.IsOwner)
        {
            playerAttr = BlackBoard.ModelData.PAttr;
            PlayerStatus.Init(BlackBoard.Health, (int)BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        }
    }
    /// <summary>
    /// Spawned enemies whose config id is in BattleMgr's BranchDic and that are alive become the
    /// pending close-up target. The matching EnemyCloseup entry is stored twice, once as ABranch
    /// for the panel text and once as VisibleEnemyCloseConfig for ShowLens. A later spawn replaces
    /// an earlier one.
    /// </summary>
    private void IsNewBranch(Agent agent)
    {
        EnemyAttr attr = agent.BlackBoard.ModelData.EAttr;
        if (BattleMgr.Ins.BranchDic != null && BattleMgr.Ins.BranchDic.ContainsKey(attr.id) && agent.IsAlive)
        {
            ABranch = BattleMgr.Ins.BranchDic[attr.id];
            VisibleBranch = agent;
            VisibleEnemyCloseConfig = BattleMgr.Ins.BranchDic[attr.id];
            branch.transform.Find("info/info2/content").GetComponent<UILabel>().text = ABranch.enemyDesc;
            branch.transform.Find("info/info1/content").GetComponent<UILabel>().text = ABranch.name;
        }
    }
    /// <summary>
    /// 处理屏幕两侧变色的逻辑
    /// </summary>
    void ShowDanger(bool isBool, int earlyWarningId)
    {
        // Each enter adds one entry and List.Remove drops only one, so two enters with the same ID
        // need two exits. For example, enter 5, enter 7, exit 5 leaves the count at 1 and the
        // overlay solid.
        if (isBool)
        {
            earlyWarnings.Add(earlyWarningId);
        }
        else if (earlyWarnings.Contains(earlyWarningId))
        {
            earlyWarnings.Remove(earlyWarningId);
        }
        if (earlyWarnings.Count > 0)
        {
            danger.SetActive(true);
            // The first activation only caches the two sprites. Later activations pause any
            // running fade and reset both sprites to opaque white.
            if (dangerBg == null)
            {
                dangerBg = danger.GetComponent<UISprite>();
                dangerSp = danger.transform.GetChild(0).GetComponent<UISprite>();
            }
            else
            {
                if (tweener!=null)
                {
                    tweener.Pause();
                }
                dangerBg.color = Color.white;
                dangerSp.color = Color.white;
            }
        }
        else if (tweener!=null)
        {
            // Count reached zero with a fade already built: restart it from opaque white. A
            // duration of -1 keeps the tween's own one-second duration. The overlay object stays
            // active and only fades out.
            tweener.ChangeStartValue(new Color(1,1,1,1), -1f).Restart();
        }
        else
        {
            Color myColor = Color.white;
            // First fade: alpha goes from 1 to 0 over 1 second on a captured local, and OnUpdate
            // copies it into both sprites.
            tweener = DOTween.ToAlpha(() => myColor, x => myColor = x, 0, 1)
                .OnUpdate(() =>
                {
                    dangerBg.color = myColor;
                    dangerSp.color = myColor;
                })
                .SetAutoKill(false);
        }
    }

    private UISprite dangerBg;
    private UISprite dangerSp;
    private Tweener tweener;
    /// <summary>
    /// Latch set by UpdateBranch when a close-up starts, so the close-up fires once instead of
    /// every frame. OnBranchFinish resets it.
    /// </summary>
    private bool IsBranchFinish;
    /// <summary>
    /// Auto-fire cvar value saved before a close-up forces auto-fire off; OnBranchFinish writes it
    /// back.
    /// </summary>
    private bool LastAutoFire;
    private EnemyCloseup ABranch;

    #endregion
    #endregion

    private void ChangeGun(GameObject go)
    {
        Weapon_Selection.ChangeNext();
    }
    ///解除监听
    private void OnDestroy()
    {
        base.OnDestroy();
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", InitStatus);
        Messenger.RemoveListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
        Messenger.RemoveListener<bool, int>("MSG_EARLYWARNING_ISENTER", ShowDanger);
        Messenger.RemoveListener<Agent>("MSG_ENEMY_BORN", IsNewBranch);
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.RemoveListener<bool>("MSG_AUTOFIRE_CONTROL", OnSetAutoFire);
        Messenger.RemoveListener<UIEfxType, float>("MSG_PLAY_UI_FULLSCREEN_EFX", OnFullScreenEfx);
        Messenger.RemoveListener("MSG_DATA_UPDATE", OnBuyGoods);
        Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent;
        Weapon_Selection.OnChangeGun -= PlayerControlsMobile.OnChangeWeapon;
        AppearLensMgr.toFinishCall -= branch.Show;
        Branch.Finish -= OnBranchFinish;
        earlyWarnings.Clear();
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
    }
    /// <summary>
    /// Runs on MSG_DATA_UPDATE and rewrites both item counters from ItemMgr.
    /// </summary>
    void OnBuyGoods()
    {
        int num = ItemMgr.Instance.GetItemNum(1001);
        itemMedical.text = num == 0 ? "0" : num.ToString();
        int Bombnum = ItemMgr.Instance.GetItemNum(1002);
        itemBombNumLabel.text = Bombnum == 0 ? "0" : Bombnum.ToString();
    }
    void OnBattleItemUse(Agent agent)
    {
        // Item use by other agents is ignored; only the owner's counters are shown.
        if (agent.IsOwner)
        {
            itemMedical.text = ItemMgr.Instance.GetItemNum(1001).ToString();
            itemBombNumLabel.text = ItemMgr.Instance.GetItemNum(1002).ToString();
        }
    }
    /// <summary>
    /// Undoes UpdateBranch's pause. It finishes the lens, clears the target and latch so a later
    /// spawn can trigger again, restarts every AI, restores the saved auto-fire value and shows the
    /// sight again.
    /// </summary>
    void OnBranchFinish()
    {
        AppearLensMgr.Instance.FinishLens();
        IsBranchFinish = false;
        VisibleBranch = null;
        VisibleEnemyCloseConfig = null;
        AISystem.Instance.StartAllAI();
        CVar.GetSafeCvar("EnableAutoFire", true).Boolean = LastAutoFire;
        Sight.Show();
    }

    /// <summary>
    /// Driven by MSG_AUTOFIRE_CONTROL. It sets the toggle and shows the manual fire stick only
    /// while auto-fire is off.
    /// </summary>
    void OnSetAutoFire(bool isOn)
    {
        AutoFireSwitch.SetOnOff(isOn);
        BtnFire.gameObject.SetActive(!isOn);
    }

    /// <summary>
    /// The toggle's own callback: stores the choice in the cvar so UIfresh and the close-up logic
    /// read the same value.
    /// </summary>
    void OnAutoFireSwitch(bool isOn)
    {
        CVar.GetSafeCvar("EnableAutoFire",true).Boolean = isOn;
        BtnFire.gameObject.SetActive(!isOn);
    }

    /// <summary>
    /// Handles MSG_BATTLEUI_INITED and needs SetBlackBoard to have run first. It fills the player's
    /// status, shows the boss bar if a boss already exists, and changes panels by level type. Guard
    /// levels show the position prompt and gold. Endless levels swap the task panel, timer and
    /// level target for score, wave time, an empty gold counter and treasure.
    /// </summary>
    void InitStatus()
    {
        playerAttr = BlackBoard.ModelData.PAttr;
        PlayerStatus.Init(BlackBoard.Health, (int)BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        EnemyAttr EN = null;

        if (BattleMgr.Ins.GetBoss() != null)
        {
            EN = BattleMgr.Ins.GetBoss().BlackBoard.ModelData.EAttr;
            bossBlood.SetBossBlood(EN.name, 5, EN.hp);
            bossBlood.gameObject.SetActive(true);
        }
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Guard_Type)
        {
            prompt1.gameObject.SetActive(true);
            gold.SetActive(true);
        }
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Endless_Type)
        {
            taskPanel.transform.parent.gameObject.SetActive(false);
            highScore.transform.parent.gameObject.SetActive(true);
            lastScore.transform.parent.gameObject.SetActive(true);
            timeCount.transform.parent.gameObject.SetActive(false);
            endlessTime.transform.parent.gameObject.SetActive(true);
            lblLevelTarget.gameObject.SetActive(false);
            gold.SetActive(true);
            gold.GetComponentInChildren<UILabel>().text = string.Empty;
            treasure.SetActive(true);
        }
        List<GunData> list = new List<GunData>();

        foreach (KeyValuePair<int, GunData> keyValue in GunMgr.Instance.EquipGun)
        {
            list.Add(keyValue.Value);
        }
        //根据武器类型进行排序
        list.Sort((x,y)=>x.WeaponConfig.weaponType.CompareTo(y.WeaponConfig.weaponType));
        Weapon_Selection.SetState(list);

        //初始化方向箭头
        InitLevelTargetArrow();
    }
    /// <summary>
    /// Writes the level's trigger text to the target label and shows the arrow only for
    /// TriggerFinish or KillApointEnemy victories that list trigger IDs. For example, "3,8"
    /// collects switches 3 and 8, skips any not found, and aims at the first. int.Parse throws on
    /// an empty entry such as a trailing comma. Any other victory condition leaves direct as it
    /// was.
    /// </summary>
    void InitLevelTargetArrow()
    {
        LevelAttr levelAttr = LevelSys.Instance.GetCurLevelAttr();
        // A new list is created on every call, and UpdateDirect uses it only while direct is
        // active.
        targetArrowList = new List<BaseSwitch>();
        string arrayStr = levelAttr.levelTrigger;
        lblLevelTarget.text = arrayStr;
        CustomVictoryComp comp = (LevelSys.Instance.GetPlayMode().GetComponent<CustomVictoryComp>(ModeComponentType.COMP_VICTORY));
        if (comp != null)
        {
            if (comp.GetCurCondition().id == VictoryConditionType.TriggerFinish || comp.GetCurCondition().id == VictoryConditionType.KillApointEnemy)
            {
                if (levelAttr.triggerID != null)
                {
                    string[] triggerID = levelAttr.triggerID.Split(',');
                    for (int i = 0; i < triggerID.Length; i++)
                    {
                        BaseSwitch s = LevelSwitchMgr.Instance.GetLevelSwitchByID(int.Parse(triggerID[i]));
                        if (s != null)
                        {
                            targetArrowList.Add(s);
                        }
                    }
                    if (targetArrowList.Count > 0)
                    {
                        direct.SetActive(true);
                        Aim = targetArrowList[0].transform.position;
                    }
                }
                else
                {
                    direct.SetActive(false);
                }
            }
        }
        else
        {
            direct.SetActive(false);
        }
    }
    /// <summary>
    /// Must run before InitStatus and UIfresh. Until then, Update returns immediately.
    /// </summary>
    public void SetBlackBoard(AgentBlackBoard userData)
    {
        BlackBoard = userData;
        Sight.SetAgentBlackBoard(BlackBoard);
    }

    /// <summary>
    /// Broadcasts the drive request; the button layout itself changes in UIfresh.
    /// </summary>
    public void OnEnterVehicler(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        Messenger.Broadcast<bool>("MSG_DRIVE_VEHICLER", true);
    }
    public void OnExitVehicler(GameObject go)
    {
        Messenger.Broadcast<bool>("MSG_DRIVE_VEHICLER", false);
    }
    public void ShowEnterVehiclerBtn(bool isActive)
    {
        BtnEnterVehicler.SetActive(isActive);
    }
    public void ShowExitVehiclerBtn(bool isActive)
    {
        BtnExitVehicler.SetActive(isActive);
    }
    /// <summary>
    /// newUI true switches to vehicle controls. It hides every collected button except one named
    /// btn_fire, swaps enter for exit, uses the big-gun sight and locks weapon selection. false
    /// restores all collected buttons, the exit button and the circle sight; it does not show the
    /// enter button. Both paths use playerAttr, which InitStatus or OnPlayerRelive must have set.
    /// </summary>
    public void UIfresh(bool newUI)
    {

        EnemyAttr EN = BlackBoard.ModelData.EAttr;
        if (newUI)
        {
            for (int i = 0; i < inputPanelBtn.Count; i++)
            {
                if (inputPanelBtn[i].name != "btn_fire")
                {
                    inputPanelBtn[i].gameObject.SetActive(false);
                }
            }
            ShowEnterVehiclerBtn(false);
            ShowExitVehiclerBtn(true);
            // The fire stick stays hidden whenever auto-fire is on, in both modes.
            BtnFire.gameObject.SetActive(!CVar.GetSafeCvar("EnableAutoFire",true).Boolean);
            Sight.SetSightType(MuzzleSight.SightType.VehiclerBigGun);
            Weapon_Selection.ForBidClick(true);
            if (EN != null && EN.pic != null)
                PlayerStatus.Init(BlackBoard.Health, (int)BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        }
        else
        {
            for (int i = 0; i < inputPanelBtn.Count; i++)
            {
                inputPanelBtn[i].gameObject.SetActive(true);
            }
            ShowExitVehiclerBtn(false);
            BtnFire.gameObject.SetActive(!CVar.GetSafeCvar("EnableAutoFire", true).Boolean);
            Sight.SetSightType(MuzzleSight.SightType.Circle);
            Weapon_Selection.ForBidClick(false);
            PlayerStatus.Init(BlackBoard.Health, (int)BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        }
    }
    void HideTask(GameObject go)
    {
        // An exact float check: only at x = -202 does the panel play forward. Any other position,
        // including mid-tween, plays it in reverse.
        if (tp.transform.localPosition.x == -202f)
           tp.PlayForward();
        else
           tp.PlayReverse();
    }

    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Hides or shows the status bar, the input buttons and the sight together.
    /// </summary>
    public void ShowInputPanel(bool bShow)
    {
        PlayerStatus.Show(bShow);
        objInputWidget.SetActive(bShow);
        if (bShow)
            Sight.Show();
        else
            Sight.Hide();
    }
    void OnClickSetting(GameObject go)
    {
        UISettingMgr.Instance.LoadUI();
    }
    void Update()
    {
        if (BlackBoard == null)
            return;
        UpdateDirect();
        UpdateBranch();
        // Bosses (boss == 1) get no frame or floating bar here; the boss bar is handled in
        // FixedUpdate. SetBloodScale may hide the bar that was just shown.
        if (BlackBoard.DangerousEnemy != null && BlackBoard.DangerousEnemy.BlackBoard.ModelData.EAttr.boss!=1)
        {
            Agent dangerEnemy = BlackBoard.DangerousEnemy;
            blood.Show();
            frame.SetActive(true);

            SetBloodScale(dangerEnemy);
            ShowFrame(dangerEnemy);
            Sight.SetColor(Color.red);
            // The aim-assist callback runs only while no key or mouse button is held.
            if (RotateAction.aimeShotCall!=null&&!Input.anyKey)
            {
                RotateAction.aimeShotCall();
            }
        }
        else
        {
            if (blood != null)
                blood.Hide();
            if (frame != null)
                frame.SetActive(false);
            Sight.SetColor(Color.white);
        }
        // ReloadEndTime is measured on the same level clock. With an end of 12.5 and a current
        // time of 11.0, 1.5 seconds remain and are passed along with reloadSpeed. An exact 0 still
        // counts as reloading.
        if (BlackBoard.ReloadEndTime - Time.timeSinceLevelLoad >= 0)
        {
            Reload.UpdatePro(BlackBoard.ReloadEndTime - Time.timeSinceLevelLoad, BlackBoard.GunData.curAttr.reloadSpeed);
            Sight.Hide();
            Weapon_Selection.CanChange = false;
            bReloadProj = true;
        }
        else
        {
            if (bReloadProj)
            {
                bReloadProj = false;
                Reload.Close();
                Sight.Show();
            }

        }
        Weapon_Selection.CanChange = BlackBoard.Owner.WeaponComponent.CanChangeWeapon();
        // Gun data and the fire icon refresh only outside a reload. IDs 9900 and above use the
        // "shoulei" sprite and the rest use "kaihuo1_1". LastWeaponID limits the swap to the first
        // frame after a weapon change, for example from 1003 to 9901.
        if (BlackBoard.ReloadEndTime - Time.timeSinceLevelLoad < 0)
        {
            Weapon_Selection.RefershRealTimeGunData(BlackBoard.GunData);
            if ((int)BlackBoard.GunData.WeaponID >= 9900 && (int)BlackBoard.GunData.WeaponID != LastWeaponID)
            {
                BtnFire.SetCenterSp("shoulei");
                LastWeaponID = (int)BlackBoard.GunData.WeaponID;
            }
            else if ((int)BlackBoard.GunData.WeaponID != LastWeaponID)
            {
                BtnFire.SetCenterSp("kaihuo1_1");
                LastWeaponID = (int)BlackBoard.GunData.WeaponID;
            }
        }
    }

    /// <summary>
    /// While a close-up target exists and no close-up is running, a human or AgentOther target
    /// whose first child renderer is visible to the main camera starts the close-up. That stops all
    /// AI, saves auto-fire and turns it off, plays the lens with the stored config and hides the
    /// sight.
    /// </summary>
    private void UpdateBranch()
    {
        if (VisibleBranch != null)
        {
            if ((VisibleBranch.GetComponent<AgentHuman>() != null || VisibleBranch.GetComponent<AgentOther>() != null) & !IsBranchFinish)
            {
                if (VisibleBranch.GetComponent<AgentHuman>() != null)
                {
                    if (PlayerStatus.IsVisibleFrom(VisibleBranch.GetComponentInChildren<Renderer>(), GameCamera.Instance.MainCamera))
                    {
                        AISystem.Instance.StopAllAI();
                        IsBranchFinish = true;
                        LastAutoFire = CVar.GetSafeCvar("EnableAutoFire", true).Boolean;
                        CVar.GetSafeCvar("EnableAutoFire", true).Boolean = false;
                        AppearLensMgr.Instance.ShowLens(VisibleBranch.GameObject, VisibleEnemyCloseConfig);
                        Sight.Hide();
                    }
                }
                else
                    if (PlayerStatus.IsVisibleFrom(VisibleBranch.GetComponentInChildren<Renderer>(), GameCamera.Instance.MainCamera))
                    {
                        AISystem.Instance.StopAllAI();
                        IsBranchFinish = true;
                        LastAutoFire = CVar.GetSafeCvar("EnableAutoFire", true).Boolean;
                        CVar.GetSafeCvar("EnableAutoFire", true).Boolean = false;
                        AppearLensMgr.Instance.ShowLens(VisibleBranch.GameObject, VisibleEnemyCloseConfig);
                        Sight.Hide();
                    }
            }
        }
    }

    /// <summary>
    /// Aims at the first unfinished switch in list order; if every switch is finished, Aim keeps
    /// its last value. Only the last switch is checked to hide the arrow. For example, with
    /// switches A and B, once A is finished Aim becomes B, and the arrow goes away only when B
    /// finishes.
    /// </summary>
    void UpdateDirect()
    {
        if (!direct.activeSelf)
        {
            return;
        }
        int i;
        for (i = 0; i < targetArrowList.Count; i++)
        {
            if(!targetArrowList[i].IsFinish())
            {
                Aim = targetArrowList[i].transform.position;
                break;
            }
        }
        if(targetArrowList[targetArrowList.Count-1].IsFinish())
        {
            direct.SetActive(false);
        }

        if (Aim == Vector3.zero)
            return;
        // The distance is truncated to whole metres, so the label string is rebuilt only when that
        // integer changes.
        int len = (int)Vector3.Distance(BlackBoard.Owner.Position, Aim);
        if (len != directLen)
        {
            directLen = len;
            string result = ConstStringTable.GetNumIntern(len);
            directLabel.text = result + "m";
        }
        // Flattened to the horizontal plane, so height differences do not tilt the bearing.
        Vector3 v = Aim - BlackBoard.Owner.Position;
        v.y = 0;
        Quaternion q = Quaternion.LookRotation(v);
        // Subtracting the current z angle turns the rotation into a correction. With owner yaw 90,
        // target yaw 30 and current z 0, the arrow rotates 60 degrees, and the next frame adds 0.
        direct.transform.RotateAround(Sight.transform.localPosition, Sight.transform.forward, BlackBoard.Owner.Transform.rotation.eulerAngles.y - q.eulerAngles.y - direct.transform.rotation.eulerAngles.z);
    }
    /// <summary>
    /// Holding the fire stick keeps the sniper view open, and releasing it closes the view.
    /// </summary>
    void OnFireEvent(Rocker.RockerData data)
    {
        if (data.state == ERockerState.Begin)
        {
            SniperUI();
        }
        else if (ERockerState.Holding == data.state)
        {
            SniperUI();
        }
        else if (data.state == ERockerState.End)
        {
            CloseSniper();
        }
    }
    List<BaseSwitch> targetArrowList;

    bool playSoundFirst = true;
    bool playSoundSecond = false;
    float dis1 = 0;
    float dis2 = 0;
    /// <summary>
    /// Two stages along the escorted tank's patrol. Progress is the remaining distance to a stay
    /// point divided by the distance from PatrolPoint[0] to that point, cached in dis1 or dis2,
    /// where 0 means not yet computed. With a cached 100 and 2.5 remaining, 0.025 &lt; 0.03 plays
    /// the sound, moves to the next stage and animates gold from 0 to 250. The second stage goes
    /// from 250 to 500, and afterwards isUse stops the calls.
    /// </summary>
    void PlaySound(AgentOther tramcar)
    {
        if (tramcar == null)
            return;
        if (playSoundFirst)
        {
            float dis = Vector3.Distance(tramcar.Position, tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[0]]);
            if (dis1 == 0)
                dis1 = Vector3.Distance(tramcar.BlackBoard.PatrolPoint[0], tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[0]]);

            if (dis / dis1 < 0.03f)
            {
                tramcar.SoundPlay(tramcar.SoundSetup.Use[0]);
                playSoundFirst = false;
                playSoundSecond = true;
                StartCoroutine(playGoldAddAnim(0, 250));
            }
        }
        if (playSoundSecond)
        {
            float dis = Vector3.Distance(tramcar.Position, tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[1]]);
            if (dis2 == 0)
                dis2 = Vector3.Distance(tramcar.BlackBoard.PatrolPoint[0], tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[1]]);

            if (dis / dis2 < 0.03f)
            {
                tramcar.SoundPlay(tramcar.SoundSetup.Use[0]);
                playSoundSecond = false;
                StartCoroutine(playGoldAddAnim(250, 500));
            }
        }
        if (!playSoundFirst && !playSoundSecond)
        {
            isUse = false;
        }
    }
    bool isUse = true;
    /// <summary>
    /// Runs for 2 seconds, adding 3 per frame when the range is under 300 and 5 otherwise, and
    /// clamps at count2. For example, 0 to 250 climbs by 3 per frame. D4 pads the label, so 250
    /// shows as "0250".
    /// </summary>
    IEnumerator playGoldAddAnim(int count1, int count2)
    {
        int goldCount = count1;
        float timer = 2;
        while (timer>0)
        {
            timer -= Time.deltaTime;
            if (goldCount <= count2)
            {
                if(count2 - count1 < 300)
                {
                    goldCount += 3;
                }
                else
                {
                    goldCount += 5;
                }

                if (goldCount >= count2)
                    goldCount = count2;
                gold.GetComponentInChildren<UILabel>().text = goldCount.ToString("D4");
            }
            yield return null;
        }
    }
    public void FixedUpdate()
    {
        // Guard levels only. The escorted agent must be a good-team tank with stay points for the
        // path prompt. prompt2 gets the patrol path and first two stay points once, then refreshes
        // each physics step while it is active.
        if (LevelSys.Instance.GetCurOwner() != null && LevelSys.Instance.GetLevelType() == LevelType.Level_Guard_Type)
        {
            AgentOther tramcar = LevelSys.Instance.GetCurOwner() as AgentOther;
             if (tramcar != null && tramcar.Team == TeamType.Good && tramcar.AgentType == EAgentType.Tank && tramcar.BlackBoard.StayPoints.Count!=0)
             {
                if(prompt2.gameObject.activeSelf)
                {
                    if (init)
                    {
                        prompt2.InitPath(tramcar.BlackBoard.PatrolPoint, tramcar.BlackBoard.StayPoints[0], tramcar.BlackBoard.StayPoints[1]);
                        init = false;
                    }
                    prompt2.RefreshUI(tramcar);
                }
             }

            // Runs even when the owner is not an AgentOther, because PlaySound returns on null.
            if (isUse)
                PlaySound(tramcar);
        }
        // A boss appearing after InitStatus still gets its bar: it is set up the first time one is
        // seen inactive, refreshed with current health every step, and hidden when there is no
        // boss.
        if (BattleMgr.Ins.GetBoss() != null)
        {
            if(!bossBlood.gameObject.activeSelf)
            {
                bossBlood.gameObject.SetActive(true);
                EnemyAttr boosAttr = BattleMgr.Ins.GetBoss().BlackBoard.ModelData.EAttr;
                bossBlood.SetBossBlood(boosAttr.name, 5, boosAttr.hp);
            }
            bossBlood.Refresh(BattleMgr.Ins.GetBoss().BlackBoard.Health);
        }
        else
        {
            bossBlood.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the scope overlay and hides both the sight and the owner's model.
    /// </summary>
    void SniperUI()
    {
        Sniper.SetActive(true);
        Sight.Hide();
        BlackBoard.Owner.gameObject.SetActive(false);
        ChangeFOVAngle();
    }
    /// <summary>
    /// Reverses SniperUI and puts the camera field of view back to 75 degrees. The overload below
    /// does the same for the close button's click.
    /// </summary>
    void CloseSniper()
    {
        Sniper.SetActive(false);
        Sight.Show();
        BlackBoard.Owner.gameObject.SetActive(true);
        GameCamera.Instance.MainCamera.fieldOfView = 75;
    }
    void CloseSniper(GameObject obj)
    {
        Sniper.SetActive(false);
        Sight.Show();
        BlackBoard.Owner.gameObject.SetActive(true);
        GameCamera.Instance.MainCamera.fieldOfView = 75;
    }
    void ChangeFOVAngle()
    {
        float FOV = GameCamera.Instance.MainCamera.fieldOfView;
        float FOV_angle = Mathf.Tan(Mathf.Deg2Rad * FOV) * times[index];
        float FOV_ = Mathf.Atan(FOV_angle) * 2;
        FOV = FOV_;
    }
    void ChangeFOVAngle(GameObject obj)
    {
        // Each zoom click moves index through 0, 1, 2 and back to 0, selecting the next entry in
        // times.
        index++;
        if (index > 2)
            index = 0;

        float FOV = GameCamera.Instance.MainCamera.fieldOfView;
        float FOV_angle = Mathf.Tan(Mathf.Deg2Rad * FOV) * times[index];
        float FOV_ = Mathf.Atan(FOV_angle) * 2;
        FOV = FOV_;
    }
    void ShowFrame(Agent enemy)
    {
        // In PVP the target frame is forced off; otherwise it follows the enemy one unit above its
        // position.
        if (LevelSys.Instance != null && LevelSys.Instance.GetLevelType() == LevelType.Level_PVP_Type)
        {
            if (frame.activeSelf)
            {
                frame.SetActive(false);
            }
            return;
        }

        if (enemy == null)
            return;
        Vector3 vec = WorldToScreenPosition(enemy.Position + Vector3.up);
        vec.z = 0;
        frame.transform.position = vec;
    }

    /// <summary>
    /// Skips agents with no model data (logged), agents carrying player attributes, and missing
    /// components or enemy attributes. In PVP it labels the bar with the opponent's nickname at
    /// foot level; otherwise the name is empty and the bar sits two units up. Only boss == -1 keeps
    /// the bar visible, which overrides the Show call in Update.
    /// </summary>
    private void SetBloodScale(Agent enemy)
    {
        if(enemy.BlackBoard.ModelData==null)
        {
            Debugger.Log(enemy.name + " :UserModelData is NULL!");
            return;
        }

        if (blood == null|| enemy.BlackBoard.ModelData.PAttr!=null)
            return;
        UIBloodItem uiBloodItem = blood.GetComponent<UIBloodItem>();
        EnemyAttr nemActora = enemy.BlackBoard.ModelData.EAttr;
        Vector3 vec = Vector3.zero;
        if (uiBloodItem == null || nemActora == null)
            return;
        if (LevelSys.Instance != null && LevelSys.Instance.GetLevelType() == LevelType.Level_PVP_Type)
        {
           string  nickName =   PVPBattleMgr.Instance.GetBattleData(enemy).matchData.NickName;
          uiBloodItem.Init(nickName,  enemy.BlackBoard.Health, nemActora.hp);
            vec = WorldToScreenPosition(enemy.Position);
        }
        else
        {
            uiBloodItem.Init(string.Empty, enemy.BlackBoard.Health, nemActora.hp);
            vec = WorldToScreenPosition(enemy.Position + Vector3.up * 2);
        }
        vec.z = 0;
        blood.transform.position = vec;
        
        if (nemActora.boss == -1)
        {
            blood.Show();
        }
        else
        {
            blood.Hide();
        }
    }

    /// <summary>
    /// Projects through the main camera to screen pixels, then back through the UI camera, giving a
    /// UI-space position; callers zero z afterwards.
    /// </summary>
    public Vector3 WorldToScreenPosition(Vector3 position)
    {
        return UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
    }

    private void ClickAdd(GameObject go)
    {
        MaxSpeed++;
        showSpeed();
    }
    /// <summary>
    /// MaxSpeed never drops below 1, and there is no upper bound.
    /// </summary>
    private void ClickDel(GameObject go)
    {
        if (MaxSpeed > 1)
        {
            MaxSpeed--;
            showSpeed();
        }
    }
    private void showSpeed()
    {
        UILabel lab = value.GetComponent<UILabel>();
        lab.text = string.Format((MaxSpeed).ToString());
    }
    private void ClickTAdd(GameObject go)
    {
        Tscope += 0.05f;
        showTScord();
    }

    /// <summary>
    /// Steps of 0.05; decreasing is allowed only while the value is above 0.
    /// </summary>
    private void ClickTDel(GameObject go)
    {
        if (Tscope >0)
        {
            Tscope -= 0.05f;
            showTScord();
        }
    }
    private void showTScord()
    {
        UILabel lab = Tvalue.GetComponent<UILabel>();
        lab.text = string.Format((Tscope).ToString());
    }

    /// <summary>
    /// LerpValue stays within 0 to 2.
    /// </summary>
    private void ClickLAdd(GameObject go)
    {
        if (LerpValue < 2)
        {
            LerpValue++;
            showLerp();
        }
    }
    private void ClickLDel(GameObject go)
    {
        if (LerpValue >0)
        {
            LerpValue--;
            showLerp();
        }
    }
    private void showLerp()
    {
        UILabel lab = Lvalue.GetComponent<UILabel>();
        lab.text = string.Format((LerpValue).ToString());
    }

    private void ClickSmoothAdd(GameObject go)
    {
        SmoothValue++;
        showSmooth();
    }
    /// <summary>
    /// SmoothValue has no upper bound and stops at 0 going down.
    /// </summary>
    private void ClickSmoothDel(GameObject go)
    {
        if (SmoothValue >0)
        {
            SmoothValue--;
            showSmooth();
        }
    }
    private void showSmooth()
    {
        UILabel lab = SmoothLabel.GetComponent<UILabel>();
        lab.text = string.Format((SmoothValue).ToString());
    }
    private void ClickLineAdd(GameObject go)
    {
        LineValue += 0.1f;
        showLine();
    }
    /// <summary>
    /// Steps of 0.1; decreasing is allowed only while the value is above 0.
    /// </summary>
    private void ClickLineDel(GameObject go)
    {
        if (LineValue >0)
        {
            LineValue -= 0.1f;
            showLine();
        }
    }
    private void showLine()
    {
        UILabel lab = LineLabel.GetComponent<UILabel>();
        lab.text = string.Format((LineValue).ToString());
    }

    /// <summary>
    /// Rebuilds the weapon bar from the equipped guns, sorted by weaponType, and appends the extra
    /// gun after sorting so it always comes last. Null is ignored.
    /// </summary>
    public void AddItemToWeaponList(GunData data)
    {
        if (data == null)
            return;
        List<GunData> list = new List<GunData>();
        foreach (KeyValuePair<int, GunData> keyValue in GunMgr.Instance.EquipGun)
        {
            list.Add(keyValue.Value);
        }
        //根据武器类型进行排序
        list.Sort((x,y)=>x.WeaponConfig.weaponType.CompareTo(y.WeaponConfig.weaponType));
        list.Add(data);

        Weapon_Selection.SetState(list);
    }

    /// <summary>
    /// Forwards full-screen effect requests only when a UIFullScreenEfx child was found in Awake.
    /// </summary>
    void OnFullScreenEfx(UIEfxType type, float time)
    {
        if (fullScreenEfx != null)
        {
            fullScreenEfx.ShowEfx(type, time);
        }
    }
    void OnGUI()
    {
    }
}
