/*
 * Decides the outcome of a guard level. Once the battle UI is ready, it runs a countdown of the
 * level's lifeTimeInS seconds, and it listens for player death, a Good-team agent's death, battle
 * victory and timer expiry. Each outcome shows a success or fail banner for two seconds,
 * broadcasts MSG_LEVEL_CLEARANCE, then opens the relive panel or the final clearance screen.
 * Player deaths first use up to maxReliveTime relives read from config row 1. StopTimer saves the
 * remaining seconds so that a relive can resume the countdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DefendClearance : ModeCompBase
{
    UIClearance clearUI;

    /// <summary>
    /// Countdown driver. It is nulled in Uninitialize, after which StartTimer and StopTimer do
    /// nothing.
    /// </summary>
    TimeElapse elapse = null;
    int leftTime = 0;
    /// <summary>
    /// Seconds left when the timer was last stopped. The relive button restarts the countdown from
    /// this value.
    /// </summary>
    int remindLeftTime = 0;

    ClearanceFailPanel clearFailUI;

    /// <summary>
    /// Relives used so far and the allowed maximum. reliveNum holds one value per relive, indexed
    /// by reliveTime - 1.
    /// </summary>
    int reliveTime = 0;
    int maxReliveTime = 0;
    List<int> reliveNum = new List<int>();

    /// <summary>
    /// Countdown length in seconds, replaced from the level config in Initialize.
    /// </summary>
    int waveTime = 900;
    /// <summary>
    /// Set once the final clearance UI is requested. From then on, player deaths are ignored.
    /// </summary>
    bool bClearance;

    public override void Initialize()
    {
        base.Initialize();

        waveTime = LevelSys.Instance.GetCurLevelAttr().lifeTimeInS;
        m_type = ModeComponentType.COMP_CLEARANCE;

        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        Messenger.AddListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);

        elapse = new TimeElapse();
        // Without config row 1, maxReliveTime stays 0, so the first player death ends the level.
        CommonConfig config = ConfigDataHelper.GetConfigDataById<CommonConfig>(CommonConfig.tableName, 1);
        if (config != null)
        {
            maxReliveTime = int.Parse(config.param1);
            reliveNum = Utility.Str2IntList(config.param2);
        }
    }

    private void onMSG_PLAYER_DEATH(Agent arg1, AgentActionDeath arg2)
    {
        if (bClearance)
            return;

        // Example: with maxReliveTime 2, the first two deaths raise reliveTime to 1 and then 2 and
        // open the relive panel. The third death stops all AI and goes to the fail screen.
        if(maxReliveTime > reliveTime)
        {
            reliveTime += 1;
            Client.StartMonoCoroutine(PlayFailAnim());
        }
        else
        {
            AISystem.Instance.StopAllAI();
            StopTimer();
            Client.StartMonoCoroutine(PlayFailAnim(false));
        }
    }

    /// <summary>
    /// The countdown starts only once the battle UI exists, because the timer writes to BattleMgr's
    /// count label.
    /// </summary>
    private void onMSG_BATTLEUI_INITED()
    {
        StartTimer(waveTime);
    }

    public override void Uninitialize()
    {
        base.Uninitialize();

        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }

        if(clearUI != null)
        {
			clearUI.Close(20f);
			clearUI = null;
        }

        if(clearFailUI != null)
        {
			clearFailUI.Close(20f);
			clearFailUI = null;
        }

        
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
    }

    /// <summary>
    /// Seconds the success or fail banner stays up before the clearance message and panel.
    /// </summary>
    private static float delay = 2;

    /// <summary>
    /// Deaths of agents on any team other than Good are ignored here.
    /// </summary>
    private void onMSG_ENEMY_DEATH(Agent agent, AgentActionDeath deathInfo)
    {
        if (agent.Team == TeamType.Good)//迷战战斗失败
        {
            AISystem.Instance.StopAllAI();
            StopTimer();
            Client.StartMonoCoroutine(PlayFailAnim(false));
        }
    }
    
    /// <summary>
    /// Stops the timer first so it can't also expire, then runs the success path.
    /// </summary>
    private void onMSG_BATTLE_VICTORY(LevelType type, int curLevelID)
    {
        StopTimer();
        SoundMgr.Instance.PlayClip("Mine_end");
        Client.StartMonoCoroutine(PlayFailAnim(true));
    }
    /// <summary>
    /// Relive path: fail banner, delay, MSG_LEVEL_CLEARANCE with false, then the relive panel
    /// rather than the final screen.
    /// </summary>
    private IEnumerator PlayFailAnim()
    {
        BattleMgr.Ins.uiBattle.success.gameObject.SetActive(false);
        BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(true);
        yield return new WaitForSeconds(delay);
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", false);
        ShowClearanceFailUI();
        Client.StopMonoCoroutine(PlayFailAnim());
    }
    /// <summary>
    /// isBool selects the success or fail banner and is passed on to the broadcast and to the final
    /// clearance screen.
    /// </summary>
    private IEnumerator PlayFailAnim(bool isBool)
    {
        if (isBool)
        {
            BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(false);
            BattleMgr.Ins.uiBattle.success.gameObject.SetActive(true);
        }
        else
        {
            BattleMgr.Ins.uiBattle.success.gameObject.SetActive(false);
            BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(delay);
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", isBool);
        ShowClearanceUI(isBool);
        Client.StopMonoCoroutine(PlayFailAnim(isBool));
    }

    /// <summary>
    /// On success, pending drop data is flushed before results show, and any open relive panel is
    /// closed. A loaded UIClearance is reused; otherwise the battle UI is hidden and the prefab is
    /// loaded, finishing in the load callback. levelType is set before Show because the screen
    /// reads it after its own delay.
    /// </summary>
    public void ShowClearanceUI(bool bSucc)
    {
        bClearance = true;
        if (bSucc)
        {
            LevelSys.Instance.GetPlayMode().GetComponent<DropItemComp>(ModeComponentType.COMP_DROPITEM).FlushDropData();
        }
        if(clearFailUI != null)
        {
			clearFailUI.Close(20f);
			clearFailUI = null;
        }

        if (clearUI != null)
        {
            clearUI.levelType = LevelType.Level_Guard_Type;
            clearUI.Show(bSucc);
            clearUI.Hide();          
        }
        else
        {
			BattleMgr.Ins.Show(false);
			Action<UIBase> loadCallback = (UIBase ui) =>
			{
                clearUI = ui as UIClearance;
                clearUI.levelType = LevelType.Level_Guard_Type;
				clearUI.Show(bSucc);
                clearUI.Hide();
			};
			UIManager.Instance.LoadUI("UI/Prefab/LevelClearance", loadCallback);
        }
        
    }

    /// <summary>
    /// Pauses the countdown, saving the remaining seconds, and shows the relive panel with
    /// reliveNum[reliveTime - 1]. It is reached after a relive has been counted, so the index is at
    /// least 0. Example: with reliveNum [10, 20], the second relive passes 20.
    /// </summary>
    public void ShowClearanceFailUI()
    {
        StopTimer();
        BattleMgr.Ins.Show(false);
        int reliveMoneyNum = reliveNum[reliveTime - 1];
        if(clearFailUI != null)
        {
            clearFailUI.Show(reliveMoneyNum, OnMsgboxCallback);
            clearFailUI.btnRelive.gameObject.SetActive(false);
        }
        else
        {
            Action<UIBase> loadCallback = (UIBase ui) =>
            {
                clearFailUI = ui as ClearanceFailPanel;
                clearFailUI.Show(reliveMoneyNum, OnMsgboxCallback);
                clearFailUI.btnRelive.gameObject.SetActive(false);
            };

            UIManager.Instance.LoadUI("UI/Prefab/ClearanceFail", loadCallback);
        }
    }

    public void StartTimer(int lTime)
    {	
        if (elapse != null)
        {
            leftTime = lTime;

            // Passes true as the clock type, so the label reads minutes:seconds, and OnTimeOver as
            // the expiry callback.
            elapse.Begin(leftTime, BattleMgr.Ins.GetCountTimeLabel(), OnTimeOver, true, true);
        }
	}

    /// <summary>
    /// Button 1 relives the player and restarts the countdown from the saved seconds. Any other
    /// button ends the level as a failure.
    /// </summary>
    public void OnMsgboxCallback(int btnIdx, object customData)
    {
        if (btnIdx == 1)//复活
        {
            LevelSys.Instance.Realive();
            StartTimer(remindLeftTime);
        }
        else
        {
            ShowClearanceUI(false);
        }
    }

    /// <summary>
    /// The remaining time must be read before End, because End resets it to 0.
    /// </summary>
    public void StopTimer()
    {
        if (elapse != null)
        {
            remindLeftTime = elapse.GetLeftTime();
            elapse.End();
        }
    }

    /// <summary>
    /// Running out of time takes the same path as a loss.
    /// </summary>
    public void OnTimeOver()
    {
        AISystem.Instance.StopAllAI();
        StopTimer();
        Client.StartMonoCoroutine(PlayFailAnim(false));
    }
}
