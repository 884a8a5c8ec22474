/*
 * Runs the clearance side of an endless level: a per-wave countdown, the end screen, and relive
 * counting. Initialize subscribes to player-death, clearance-start and battle-UI-ready messages,
 * creates the TimeElapse and reads the relive limit from common config row 1. The countdown starts
 * once the battle UI is ready, using waveTime of 180; timeout, player death and clearance each
 * stop it and show the clearance screen, and timeout and death also broadcast MSG_BATTLE_VICTORY.
 * After Uninitialize closes the screens, unsubscribes and clears the TimeElapse, StartTimer and
 * StopTimer do nothing.
 */
using System;
using UnityEngine;

public class EndlessClearanceComp : ModeCompBase
{
    private const int reliveItemID = 999; 
    private System.Object timer = null;
    private TimeElapse elapse = null;
    private int leftTime = 0;
    /// <summary>
    /// Time left when the countdown was last stopped, used to resume after a relive.
    /// </summary>
    private int remindLeftTime = 0;
    private UIClearance clearUI = null;
    private ClearanceFailPanel clearFailUI = null;
    /// <summary>
    /// Relives counted so far, never raised past maxReliveTime.
    /// </summary>
    private int reliveTime = 0;
    private int maxReliveTime = 0;
    private int waveTime = 180;

    public EndlessClearanceComp()
    {
    }

    public override void Initialize()
    {
        m_type = ModeComponentType.COMP_CLEARANCE;
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<bool>("MSG_LEVEL_BEGIN_CLEARANCE", onMSG_LEVEL_BEGIN_CLEARANCE);
        Messenger.AddListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        elapse = new TimeElapse();

        //read reliveConfig
        { 
            CommonConfig reliveItem = ConfigDataHelper.GetConfigDataById<CommonConfig>(CommonConfig.tableName, 1);
            if (reliveItem != null)
            {
                // int.Parse throws if param1 is not an integer; with no config row the limit stays
                // 0.
                maxReliveTime = int.Parse(reliveItem.param1);
            }
        }
    }

    public void ResetTimer()
    {
        // Stopping first also stores the remaining time before a full wave restarts.
        StopTimer();
        StartTimer(waveTime);
    }

    public override void Uninitialize()
    {
        if (clearUI != null)
        {
            clearUI.Close(20f);
            clearUI = null;
        }

        if (clearFailUI != null)
        {
            clearFailUI.Close(20f);
            clearFailUI = null;
        }
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<bool>("MSG_LEVEL_BEGIN_CLEARANCE", onMSG_LEVEL_BEGIN_CLEARANCE);
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }
    }

    public void StartTimer(int lTime)
    {
        if (elapse != null)
        {
            leftTime = lTime;
            // The countdown is shown on the battle UI's endless-time widget, and OnTimeOver runs
            // when it reaches zero.
            elapse.Begin(leftTime, BattleMgr.Ins.uiBattle.endlessTime, OnTimeOver, true, true);
        }
    }

    public void StopTimer()
    {
        if (elapse != null)
        {
            // Records the time left before ending, so a confirmed relive can resume from it.
            remindLeftTime = elapse.GetLeftTime();
            elapse.End();
        }
    }

    // 时间到
    public void OnTimeOver()
    {
        DataStatistics.StatisticsEndlessEnter(ChapterState.Timeout);

        StopTimer();
        ShowClearanceUI(true);
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelSys.Instance.GetLevelType(), LevelSys.Instance.GetCurLevelID());
    }

    private bool CheckOver()
    {
        bool bOver = false;
        LevelSys levelsys = LevelSys.Instance;
        // True only when every enemy is dead and every batch is over; the countdown is stopped in
        // that case.
        if (levelsys.IsAllEnemyDied() && levelsys.IsAllBatchOver())
        {
            StopTimer();
            bOver = true;
            return bOver;
        }
        return bOver;
    }

    // 主角死亡
    public void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath damage)
    {
        DataStatistics.StatisticsEndlessEnter(ChapterState.Failure);
        StopTimer();

        // Example with a limit of 2: the first two deaths raise the count to 1 and 2, a third
        // leaves it at 2.
        if(maxReliveTime > reliveTime)
            reliveTime++;
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", 
            LevelSys.Instance.GetLevelType(),
            LevelSys.Instance.GetCurLevelID());
        ShowClearanceUI(true);
    }
    
    public void onMSG_LEVEL_BEGIN_CLEARANCE(bool bSucc)
    {
        StopTimer();
        // Re-broadcasts the result as MSG_LEVEL_CLEARANCE before showing the screen.
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", bSucc);
        ShowClearanceUI(bSucc);
    }

    public void onMSG_BATTLEUI_INITED()
    {
        StartTimer(waveTime);
    }

    // 弃功战斗MessageBoxCallback
    // 0:取消，1:确定
    public void OnMsgboxCallback(int btnIdx, System.Object customData)
    {
        // Button 1 resumes the countdown from the time stored by the last StopTimer, revives the
        // hero and restarts AI; any other index shows the end screen.
        if (btnIdx == 1)
        {
            StartTimer(remindLeftTime);

            LevelSys.Instance.Realive();
            AISystem.Instance.StartAllAI();
        }
        else
        {
            ShowClearanceUI(true);
        }
    }

    public void ShowClearanceUI(bool bSucc)
    {
        AISystem.Instance.StopAllAI();
        Messenger.Broadcast("MSG_ENDLESS_BATTLE_FINISH");

        if (bSucc)
        {
            DropItemComp dropItemComp = LevelSys.Instance.GetPlayMode().GetComponent<DropItemComp>(ModeComponentType.COMP_DROPITEM);
            dropItemComp.FlushDropData();
        }

        // The score is read before branching so both the reuse path and the load path show the
        // same value.
        float score = LevelSys.Instance.GetPlayMode().GetComponent<EndlessComp>(ModeComponentType.COMP_ENDLESS).LastScore;
        // A screen already loaded is reused; otherwise the battle UI is hidden and the screen is
        // filled in once it finishes loading.
        if (clearUI != null)
        {
            clearUI.levelType = LevelType.Level_Endless_Type;
            clearUI.Show(bSucc);

            //hide tasks anyway
            clearUI.Hide();
            clearUI.score.transform.Find("Label").GetComponent<UILabel>().text = score.ToString();
            clearUI.score.SetActive(true);
            clearUI.task.SetActive(false);
        }
        else
        {
            BattleMgr.Ins.Show(false);
            System.Action<UIBase> onLoadFinish = (ui) =>
            {
                // Stored so later calls reuse this screen and Uninitialize can close it.
                clearUI = ui as UIClearance;
                clearUI.levelType = LevelType.Level_Endless_Type;
                clearUI.Show(bSucc);

                //hide tasks anyway
                clearUI.Hide();
                clearUI.score.transform.Find("Label").GetComponent<UILabel>().text = score.ToString();
                clearUI.score.SetActive(true);
                clearUI.task.SetActive(false);
            };

            UIManager.Instance.LoadUI("UI/Prefab/LevelClearance", onLoadFinish);
        }
    }
};
