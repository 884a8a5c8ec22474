/*
 * Drives the level's scripted targets. Initialize builds one LevelTargetItem per LevelTarget row
 * of the current level, each from a trigger type and a behavior type with two parameters apiece,
 * and initialises them. Every Update checks each item's condition and, while the battle UI is
 * showing, lets it run its behavior. It passes this component along, so behaviors can drive the
 * tip, finish and dialogue panels through the public methods below. The panel references arrive
 * with MSG_BATTLEUI_INITED; until then, those show and hide calls do nothing.
 */
using System.Collections.Generic;


//文件名(File Name)：	LevelTargetComp.cs
//功能描述(Description)：	 关卡目标

public class LevelTargetComp : ModeCompBase
{
    List<LevelTargetItem> targetItemList;
    LevelAttr curLevelAttr;
    UITargetTip targetTip;
    UITargetFinish targetFinish;
    UITargetDialogue targetDialogue;

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_TARGET;
        // Every row of the table is read and then filtered in code by levelID.
        List<LevelTarget> levelTargetList = ConfigDataHelper.Query<LevelTarget>("select * from " + LevelTarget.tableName);

        curLevelAttr = LevelSys.Instance.GetCurLevelAttr();
        targetItemList = new List<LevelTargetItem>();

        for (int i = 0; i < levelTargetList.Count; i++)
        {
            if (levelTargetList[i].levelID == curLevelAttr.id)
            {
                List<string> triggerParamList = new List<string>();
                List<string> behaviorParamList = new List<string>();
                triggerParamList.Add(levelTargetList[i].triggerParam1);
                triggerParamList.Add(levelTargetList[i].triggerParam2);
                behaviorParamList.Add(levelTargetList[i].behaviorParam1);
                behaviorParamList.Add(levelTargetList[i].behaviorParam2);

                LevelTargetItem item = new LevelTargetItem(levelTargetList[i].triggerType, triggerParamList,
                    levelTargetList[i].behaviorType, behaviorParamList);
                targetItemList.Add(item);
            }
        }

        for (int i = 0; i < targetItemList.Count; i++)
        {
            targetItemList[i].InitItem();
        }

        Messenger.AddListener("MSG_BATTLEUI_INITED", OnBattleUIInit);
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        for (int i = 0; i < targetItemList.Count; i++)
        {
            targetItemList[i].UninitItem();
        }

        Messenger.RemoveListener("MSG_BATTLEUI_INITED", OnBattleUIInit);
    }

    public override void Update()
    {
        base.Update();

        for (int i = 0; i < targetItemList.Count; i++)
        {
            // Conditions are checked every frame even while the battle UI is hidden; only running
            // the behaviors waits for it.
            targetItemList[i].CheckConditionMatched();

            if (BattleMgr.Ins.uiBattle != null && BattleMgr.Ins.uiBattle.gameObject.activeSelf)
            {
                targetItemList[i].BehaviorExecute(this);
            }
        }
    }

    void OnBattleUIInit()
    {
        if (BattleMgr.Ins.uiBattle != null)
        {
            targetTip = BattleMgr.Ins.uiBattle.targetTip;
            targetFinish = BattleMgr.Ins.uiBattle.targetFinish;
            targetDialogue = BattleMgr.Ins.uiBattle.targetDialogue;

            // Each panel is switched on and straight back off, so Unity runs its first-activation
            // callbacks before any behavior shows it; all three end hidden.
            targetTip.gameObject.SetActive(true);
            targetFinish.gameObject.SetActive(true);
            targetDialogue.gameObject.SetActive(true);

            targetTip.gameObject.SetActive(false);
            targetFinish.gameObject.SetActive(false);
            targetDialogue.gameObject.SetActive(false);
        }
    }

    public void ShowTargetTip(string content, bool needFrame)
    {
        if (targetTip != null)
        {
            targetTip.SetContent(content);
            targetTip.ShowFrame(needFrame);
            targetTip.ShowAnimation();
            targetTip.Show();
        }
    }

    /// <summary>
    /// Keeps the tip visible but drops its frame and replays its animation.
    /// </summary>
    public void HideTargetTipFrame()
    {
        if (targetTip != null)
        {
            targetTip.ShowFrame(false);
            targetTip.ShowAnimation();
        }
    }

    public void HideTargetTip()
    {
        if (targetTip != null)
        {
            targetTip.Hide();
        }
    }

    public void ShowTargetFinish(string content)
    {
        if (targetFinish != null)
        {
            targetFinish.SetContent(content);
            targetFinish.Show();
        }
    }

    public void FadeTargetFinish(float t)
    {
        if (targetFinish != null)
        {
            targetFinish.FadeMe(t);
        }
    }
    public void HideTargetFinish()
    {
        if (targetFinish != null)
        {
            targetFinish.Hide();
        }
    }
    public void ShowTargetDialogue(string content, float showTime)
    {
        if (targetDialogue != null)
        {
            
            targetDialogue.SetContent(content, showTime);
            targetDialogue.Show();
        }
    }
}
