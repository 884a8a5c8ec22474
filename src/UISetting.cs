/*
 * An in-game settings panel that pauses play while it is open. On Awake it binds the buttons,
 * switches and sensitivity slider, shows the level name and three mission rows, reads the stored
 * CVars into the widgets, and then sets the mission stars. The switch and slider handlers write
 * back to those CVars, and music and auto-fire changes are also broadcast through Messenger. Start
 * saves Time.timeScale and sets it to zero, CloseSetting or OnDestroy puts it back, and closing
 * goes through UISettingMgr, which holds the loaded panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UISetting : UIBase
{
    private UIButton btnAdd;
    private UIButton btnMinus;
    private UIButton btnQuit;
    private UIButton btnContinue;
    private UIButton btnClear;
    private UIButton btnClose;
    /// <summary>
    /// Time scale saved by Start before pausing; 0 means there is nothing to restore, and
    /// CloseSetting resets it to 0 after restoring so OnDestroy does not restore a second time.
    /// </summary>
    float timeScale;
    private UISwitch switchMusic;
    private UISwitch switchSound;
    private UISwitch switchAutofire;
    private UISwitch switchAssist;
    private UILabel lbl_lvlname;
    private UISlider sldSensitivity;
    /// <summary>
    /// Filled in InitComp in the order task1, task2, task3; UpdateUI indexes 0 to 2 directly, so it
    /// relies on all three rows being present.
    /// </summary>
    private List<ClearanceSucc.TaskItem> tasks = new List<ClearanceSucc.TaskItem>();
    private CVar sensitivity;      // 镜头灵敏度
    private CVar enableMusic;      // 背景音乐开关
    private CVar enableSound;      // 音效开关
    private CVar enableAutoFire;   // 自动开火开关
    private CVar enableAssist;     // 辅助开关
    public GameObject task;
    public Transform slider;

    LevelType levelType;

    void InitComp()
    {
        // Cached only to choose between the quit and clear buttons at the end of InitComp;
        // OnClickQuitGame reads the level type again when clicked.
        levelType = LevelSys.Instance.GetLevelType();

        task = transform.Find("Container/task").gameObject;
        slider = transform.Find("Container/slider");
        btnQuit = UIHelper.SubComponentGet(transform, "Container/btn_quit", typeof(UIButton).ToString()) as UIButton;
        UIHelper.AddClickCallbackSelf(btnQuit.transform, OnClickQuitGame);

        btnContinue = UIHelper.SubComponentGet(transform, "Container/btn_continue", typeof(UIButton).ToString()) as UIButton;
        UIHelper.AddClickCallbackSelf(btnContinue.transform, OnClickContinue);

        btnClose = UIHelper.SubComponentGet<UIButton>(transform, "Container/btn_close");
        // The close button shares the continue handler, so both simply close the panel.
        UIHelper.AddClickCallbackSelf(btnClose.transform, OnClickContinue);

        switchMusic = UIHelper.SubComponentGet<UISwitch>(transform, "Container/switch1");
        switchSound = UIHelper.SubComponentGet<UISwitch>(transform, "Container/switch2");
        switchAutofire = UIHelper.SubComponentGet<UISwitch>(transform, "Container/switch3");
        switchAssist = UIHelper.SubComponentGet<UISwitch>(transform, "Container/switch4");
        sldSensitivity = UIHelper.SubComponentGet<UISlider>(transform, "Container/slider/slider");
        lbl_lvlname = UIHelper.SubComponentGet<UILabel>(transform, "Container/lbl_level");

        btnClear = UIHelper.SubComponentGet<UIButton>(transform, "Container/btn_clear");
        // Clear uses the same handler as quit; that handler branches on level type, so in endless
        // mode the click starts clearance.
        UIHelper.AddClickCallbackSelf(btnClear.transform, OnClickQuitGame);

        btnAdd = UIHelper.SubComponentGet<UIButton>(transform, "Container/slider/add");
        UIHelper.AddClickCallbackSelf(btnAdd.transform, OnClickAdd);

        btnMinus = UIHelper.SubComponentGet<UIButton>(transform, "Container/slider/minus");
        UIHelper.AddClickCallbackSelf(btnMinus.transform, OnClickMinus);

        int id = LevelSys.Instance.GetCurLevelID();

        LevelAttr attr = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, id);

        lbl_lvlname.text = attr.name;

        tasks.Clear();

        // Each row is found by a fixed path and holds its star sprite under "spr_star" and its
        // label under "Label"; the bound of 3 matches the three missions set in UpdateUI.
        for (int i = 1; i <= 3; ++i)
        {
            ClearanceSucc.TaskItem item = new ClearanceSucc.TaskItem();
            string path = string.Format("Container/task/task{0}", i);
            item.trans = UIHelper.Child(this.transform, path);
            item.star = UIHelper.SubComponentGet<UISprite>(item.trans, "spr_star");
            item.text = UIHelper.SubComponentGet<UILabel>(item.trans, "Label");
            tasks.Add(item);
        }

        // Sensitivity is stored on a 0 to 100 scale, with 71 used as the default.
        sensitivity = CVar.GetSafeCvar("SetSensitivity", 71f);
        enableMusic = CVar.GetSafeCvar("EnableMusic", true);
        enableSound = CVar.GetSafeCvar("EnableSound", true);
        enableAutoFire = CVar.GetSafeCvar("EnableAutoFire", true);
        enableAssist = CVar.GetSafeCvar("EnableAimAssit", true);

        // The slider works on 0 to 1, so a stored 71 is shown as 0.71.
        float sliderValue = sensitivity.Floating / 100f;
        sldSensitivity.Set(sliderValue, true);
        switchMusic.SetState(enableMusic.Boolean, OnSwitchMusic);
        switchSound.SetState(enableSound.Boolean, OnSwitchSound);
        switchAutofire.SetState(enableAutoFire.Boolean, OnSwitchAutoFire);
        switchAssist.SetState(enableAssist.Boolean, OnSwitchAssist);
        // Assigning onPress replaces any earlier press handler on the slider; a drag is saved only
        // when the press ends.
        UIEventListener.Get(sldSensitivity.gameObject).onPress = SetSensitivity;

        // Only endless mode swaps the quit button for the clear button; other level types leave
        // both as they are.
        if (levelType == LevelType.Level_Endless_Type)
        { 
            btnClear.gameObject.SetActive(true);
            btnQuit.gameObject.SetActive(false);
        }

    }

    void OnClickMinus(GameObject go)
    {
        // Steps the 0 to 100 value by one and clamps it, so 0 minus 1 stays 0, then moves the
        // slider to match.
        sensitivity.Floating = Mathf.Clamp(sensitivity.Floating - 1, 0f, 100f);
        float sliderValue = sensitivity.Floating / 100f; 
        sldSensitivity.Set(sliderValue, true);
    }

    void OnClickAdd(GameObject go)
    {
        // Same as OnClickMinus in the other direction, so 100 plus 1 stays 100.
        sensitivity.Floating = Mathf.Clamp(sensitivity.Floating + 1, 0f, 100f);
        float sliderValue = sensitivity.Floating / 100f; 
        sldSensitivity.Set(sliderValue, true);
    }

    void SetSensitivity(GameObject go, bool isPress)
    {
        if (!isPress)
        {
            // The cast truncates, so a slider value of 0.718 becomes 71.8 and is stored as 71.
            sensitivity.Floating = (int) (sldSensitivity.value * 100);
        }
    }


    void UpdateUI()
    {
        // A mission shows "star" when it is complete and "star1" otherwise; if there is no
        // three-star component, the rows are left unchanged.
        if (LevelSys.Instance != null)
        {
            LevelAttr attr = LevelSys.Instance.GetCurLevelAttr();
            LevelMissionComp compto = LevelSys.Instance.GetPlayMode().GetComponent<LevelMissionComp>(ModeComponentType.COMP_THREESTAR);
            if (compto != null)
            {
                tasks[0].star.spriteName = (!compto.GetMissionComplete(attr.mission1)) ? "star1" : "star";
                tasks[1].star.spriteName = (!compto.GetMissionComplete(attr.mission2)) ? "star1" : "star";
                tasks[2].star.spriteName = (!compto.GetMissionComplete(attr.mission3)) ? "star1" : "star";
                tasks[0].text.text = attr.mission1explain;
                tasks[1].text.text = attr.mission2explain;
                tasks[2].text.text = attr.mission3explain;

            }
        }
    }

    void OnSwitchAutoFire(bool isOn)
    {
        enableAutoFire.Boolean = isOn;
        // Broadcast so listeners apply the change at once; the sound and assist switches only
        // update their CVar.
        Messenger.Broadcast<bool>("MSG_AUTOFIRE_CONTROL", enableAutoFire.Boolean);
    }

    void OnSwitchSound(bool isOn)
    {
        enableSound.Boolean = isOn;
    }

    void OnSwitchMusic(bool isOn)
    {
        enableMusic.Boolean = isOn;
        Messenger.Broadcast<bool>("MSG_BATTLE_MUSIC_CONTROL", enableMusic.Boolean);
    }

    void OnSwitchAssist(bool isBool)
    {
        enableAssist.Boolean = isBool;
    }

    /// <summary>
    /// Closes first, which restores the time scale, then branches: endless starts clearance, normal
    /// records the exit and goes to scene 0, and any other type sends the PVP exit message.
    /// </summary>
    void OnClickQuitGame(GameObject go)
    {
        CloseSetting();
		LevelType curType = LevelSys.Instance.GetLevelType();
		if(curType == LevelType.Level_Endless_Type){
			Messenger.Broadcast<bool>("MSG_LEVEL_BEGIN_CLEARANCE", true);
		}else if(curType == LevelType.Level_Normal_Type){
			
			DataStatistics.StatisticsChapterState(ChapterState.Exite, LevelSys.Instance.GetCurLevelID());
			HallSys.Instance.GotoScene(0);
            GuideMgr.Instance.SetExiteGame();
		}else{
			
			Messenger.Broadcast("MSG_PVP_SET_EXIT");
		}
        
    }

    void OnClickContinue(GameObject go)
    {
        CloseSetting();
    }

    void Awake()
    {
        // InitComp must run before UpdateUI, because UpdateUI reads the tasks list that InitComp
        // fills.
        base.Awake();
        InitComp();
        UpdateUI();
    }

    protected void Start()
    {
        // Runs after Awake; the current scale is kept so it can be restored, then play is paused.
        timeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // Covers a panel destroyed without CloseSetting; a saved 0 is skipped.
        if (timeScale != 0)
        {
            Time.timeScale = timeScale;
        }
    }

    public void CloseSetting()
    {
        if (timeScale != 0)
        {
            Time.timeScale = timeScale;
            timeScale = 0;
        }
        UISettingMgr.Instance.Close();
    }
}
