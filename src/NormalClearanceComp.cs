/*
 * Decides how a normal level ends and shows the result. A countdown of the level's lifeTimeInS
 * starts when the battle UI is ready. Timing out, or dying with no revives left, runs the failure
 * path; victory or the end of a cutscene runs the success path. Each path shows its banner, waits
 * 2 seconds, broadcasts MSG_LEVEL_CLEARANCE with the result and opens the clearance panel. A death
 * with revives left opens a priced revive panel instead, where accepting resumes the countdown
 * from the time StopTimer saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

//功能描述(Description)：	 普通模式结算组件

public class NormalClearanceComp : ModeCompBase
{
    const int reliveItemID = 999; //复活消耗物品ID

    private object timer;
    private TimeElapse elapse;
    private int leftTime;
    /// <summary>
    /// Time left when StopTimer last ran; accepting a revive restarts the countdown from it.
    /// </summary>
    private int remindLeftTime;

    private UIClearance clearUI;
    private ClearanceFailPanel clearFailUI;

     int reliveTime;//关卡战斗复活次数
    int maxReliveTime;//最大复活次数
    /// <summary>
    /// Revive cost by revive number: the first revive uses entry 0, the second entry 1.
    /// </summary>
    List<int> reliveNum = new List<int>();
    /// <summary>
    /// Defaults to 900 seconds; Initialize replaces it with the level's lifeTimeInS.
    /// </summary>
    int waveTime = 900;
    public override void Initialize()
    {
        DataStatistics.StatisticsChapterState(ChapterState.LoadFinish, LevelSys.Instance.GetCurLevelID());
        this.waveTime = LevelSys.Instance.GetCurLevelAttr().lifeTimeInS;
        m_type = ModeComponentType.COMP_CLEARANCE;
        Messenger.AddListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener("MSG_CUTSCENE_OVER", onMSG_CUTSCENE_OVER);
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        elapse = new TimeElapse();
        // Config row 1 gives the revive limit in param1 and the cost list in param2. Without that
        // row maxReliveTime stays 0, so every death fails the level.
        CommonConfig config = ConfigDataHelper.GetConfigDataById<CommonConfig>(CommonConfig.tableName, 1);
        if (config != null)
        {
            maxReliveTime = int.Parse(config.param1);
            reliveNum = Utility.Str2IntList(config.param2);

        }


    }

    public override void Uninitialize()
    {
        if (clearUI != null)
        {
            clearUI.Close(20);
            clearUI = null;
        }

        if (clearFailUI != null)
        {
            clearFailUI.Close(20);
            clearFailUI = null;
        }

        Messenger.RemoveListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener("MSG_CUTSCENE_OVER", onMSG_CUTSCENE_OVER);
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }

    }

    //开启倒计时（s）
    public void StartTimer(int lTime)
    {
        if (elapse != null)
        {
            leftTime = lTime;
            // The countdown is shown on the label that BattleMgr supplies.
            elapse.Begin(leftTime, BattleMgr.Ins.GetCountTimeLabel(), OnTimeOver, true, true);
        }
    }

    //关闭倒计时
    public void StopTimer()
    {
        if (elapse != null)
        {
            remindLeftTime = elapse.GetLeftTime();
            elapse.End();
        }
    }

    public void OnTimeOver()
    {
        DataStatistics.StatisticsChapterState(ChapterState.Timeout, LevelSys.Instance.GetCurLevelID());
        this.StopTimer();


        Client.StartMonoCoroutine(PlayFailAnim(false));
    }

    bool CheckOver()
    {
        bool isOver = false;
        LevelSys levelSys = LevelSys.Instance;
        if (levelSys.IsAllEnemyDied() && levelSys.IsAllBatchOver())
        {
            this.StopTimer();
            isOver = true;
            return true;
        }

        return isOver;
    }

    public void onMSG_BATTLEUI_INITED()
    {
        this.StartTimer(waveTime);
    }

    /// <summary>
    /// The end of a cutscene counts as success.
    /// </summary>
    public void onMSG_CUTSCENE_OVER()
    {
        this.StopTimer();
        Client.StartMonoCoroutine(PlayFailAnim(true));
    }
    /// <summary>
    /// Victory runs the success branch of PlayFailAnim.
    /// </summary>
    void onMSG_BATTLE_VICTORY(LevelType type, int curLevelID)
    {
        StopTimer();
        Client.StartMonoCoroutine(PlayFailAnim(true));
    }

    public void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath damage)
    {

        // While revives remain, this death is counted and the revive panel follows the fail
        // banner; the countdown keeps running until ShowClearanceFailUI stops it. E.g. with a
        // limit of 2, the third death goes straight to failure.
        if (maxReliveTime > reliveTime)
        {
            reliveTime++;
            //弹出复活界面
            DataStatistics.StatisticsChapterState(ChapterState.Failure, LevelSys.Instance.GetCurLevelID());
            Client.StartMonoCoroutine(PlayFailAnim());
            return;
        }
        DataStatistics.StatisticsChapterState(ChapterState.Failure, LevelSys.Instance.GetCurLevelID());
        this.StopTimer();
        Client.StartMonoCoroutine(PlayFailAnim(false));
    }

    /// <summary>
    /// Matches the failure branch of PlayFailAnim(bool), but it ends in the revive panel rather
    /// than the clearance panel.
    /// </summary>
    private IEnumerator PlayFailAnim()
    {
        BattleMgr.Ins.uiBattle.success.gameObject.SetActive(false);
        BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(true);
        SoundMgr.Instance.PlayClip("MissonFail");
        yield return new WaitForRealSeconds(2.0f);
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", false);
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Guard_Type)
        {
            Messenger.Broadcast("MSG_GUARD_BATTLE_FINISH");
        }
        ShowClearanceFailUI();
        Client.StopMonoCoroutine(PlayFailAnim());
    }

    private IEnumerator PlayFailAnim(bool isBool)
    {
        if (isBool)
        {
            DataStatistics.StatisticsChapterState(ChapterState.Sucees, LevelSys.Instance.GetCurLevelID());

            BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(false);
            BattleMgr.Ins.uiBattle.success.gameObject.SetActive(true);
            SoundMgr.Instance.PlayClip("MissonSuccess");
        }
        else
        {
            BattleMgr.Ins.uiBattle.success.gameObject.SetActive(false);
            BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(true);
            SoundMgr.Instance.PlayClip("MissonFail");
        }
        yield return new WaitForRealSeconds(2.0f);
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", isBool);

        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Guard_Type)
        {
            Messenger.Broadcast("MSG_GUARD_BATTLE_FINISH");
        }

        ShowClearanceUI(isBool);
        Client.StopMonoCoroutine(PlayFailAnim(isBool));
    }

    /// <summary>
    /// Button 1 revives the hero and resumes the countdown; any other button shows the failure
    /// result.
    /// </summary>
    public void OnMsgboxCallback(int btnIdx, object customData)
    {
        if (btnIdx == 1)
        {
            LevelSys.Instance.Realive();
            StartTimer(this.remindLeftTime);
        }
        else
        {
            ShowClearanceUI(false);
        }
    }

    //显示结算界面
    public void ShowClearanceUI(bool bSucc)
    {
        AISystem.Instance.StopAllAI();

        if (bSucc)
        {
            // On success, DropItemComp's drop data is flushed before the panel appears.
            LevelSys.Instance.GetPlayMode().GetComponent<DropItemComp>(ModeComponentType.COMP_DROPITEM).FlushDropData();
        }

        // The panel is loaded once and then reused; on the first call it is set up inside the load
        // callback.
        if (clearUI != null)
        {
            clearUI.levelType = LevelType.Level_Normal_Type;
            clearUI.Show(bSucc);
            clearUI.Hide();
            clearUI.ShowNextBtn();
        }
        else
        {
            BattleMgr.Ins.Show(false);
            Action<UIBase> callBack = delegate (UIBase ui)
            {
                clearUI = ui as UIClearance;
                clearUI.levelType = LevelType.Level_Normal_Type;
                clearUI.Show(bSucc);
                clearUI.Hide();
                clearUI.ShowNextBtn();
            };

            UIManager.Instance.LoadUI("UI/Prefab/LevelClearance", callBack);
        }
    }

    public void ShowClearanceFailUI()
    {
        this.StopTimer();
        BattleMgr.Ins.Show(false);
        // reliveTime was already raised for this death, so entry reliveTime - 1 is this revive's
        // price.
        int reliveMoneyNum = reliveNum[reliveTime - 1];

        if (clearFailUI != null)
        {

            clearFailUI.Show(reliveMoneyNum, OnMsgboxCallback);

        }
        else
        {
            Action<UIBase> callBack = delegate (UIBase ui)
            {
                clearFailUI = ui as ClearanceFailPanel;

                clearFailUI.Show(reliveMoneyNum, OnMsgboxCallback);
            };

            UIManager.Instance.LoadUI("UI/Prefab/ClearanceFail", callBack);
        }
    }
}
