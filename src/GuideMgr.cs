/*
 * Drives the tutorial as a lazily created singleton that walks configured guide rows keyed by step
 * and substep. A start overload loads the guide UI, LoadGuideUI checks the row's start mode, and
 * dealGuideStep acts on the first substep's condition: at once, through a boxcollider_N volume, or
 * when a named message arrives. Actions and volumes report back through on_Trriger_Guide and
 * on_Trigger_SubStep_Finish, which advance guideSubStep. on_Trigger_Step_Finish then starts the
 * next step or marks the run Finish and points at the story button. guideStep and guideSubStep
 * form the shared cursor every callback reads.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuideMgr
{
    /// <summary>
    /// LoadGuideUI compares these member names as text with each row's startMode, so config values
    /// must match them exactly.
    /// </summary>
    public enum GuideStartType
    {
        Game = 0,
        UI = 1,
        Finish = 2
    };

    public static GuideMgr _Instance;
    /// <summary>
    /// Read once, when the singleton is built.
    /// </summary>
    private LevelObjectMgr levelObjectMgr = LevelObjectMgr.Instance;
    /// <summary>
    /// Set by the first non-null MSG_ENEMY_BORN after construction.
    /// </summary>
    public Agent fristEnemy;
    private GuideModel guideModel;
    private GuideFlockDataCenter guideFlockDataCenter;
    private GuideActionMgr guideActionMgr;
    public int guideStep = 0;
    private int guideSubStep = 0;
    /// <summary>
    /// Set by the constructor and never reset here, so it shows whether the singleton has ever been
    /// built.
    /// </summary>
    public static bool IsCreate = false;
    public UIGuide uiGuide;
    public GuideStartType guideStartType;
    /// <summary>
    /// Name of the message whose OnLoadUiFinish listener is pending, kept so that SetExiteGame can
    /// remove it; it is not cleared when the message arrives.
    /// </summary>
    public string nowRegisterName = string.Empty;
    public GuideMgr()
    {
        IsCreate = true;
        guideFlockDataCenter = new GuideFlockDataCenter();
        guideModel = new GuideModel();
        guideActionMgr = new GuideActionMgr();
        // Listeners are attached in the constructor, so they are active from the first Instance
        // access.
        RegisterEvent();
    }

    public static GuideMgr Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GuideMgr();
            }

            return GuideMgr._Instance;
        }
    }

    public void RegisterEvent()
    {
        // The batch-over and enemy-born listeners remove themselves after they fire, and
        // UnRegisterEvent does not touch them.
        Messenger.AddListener<int, int>("MSG_LEVEL_BATCH_OVER", BacthOver);
        Messenger.AddListener<Agent>("MSG_ENEMY_BORN", onMSG_ENEMY_BOTH);
        Messenger.AddListener<bool>("MSG_LEVEL_CLEARANCE", OnEndClearance);
        //health damage 
        Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", HeroInjure);
        //vehicler trigriger
        Messenger.AddListener<Agent, bool>("MSG_TRIGGER_VEHICLER", TriggerVehicler);

    }
    public void UnRegisterEvent()
    {
        Messenger.RemoveListener <bool>("MSG_LEVEL_CLEARANCE", OnEndClearance);
        Messenger.RemoveListener <Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", HeroInjure);
        Messenger.RemoveListener<Agent, bool>("MSG_TRIGGER_VEHICLER", TriggerVehicler);
    }
    private void TriggerVehicler(Agent obj, bool isClosed)
    {
        // Only the closing case counts, and the stored counter lets this guide fire once for as
        // long as the local record persists.
        if (isClosed)
        {
            //注册触发载具guide
            if (GuideRecordMgr.Instance.getTriggerVehiclerTimes() > 0)
            {
                return;
            }
            // The counter rises before the row lookup, so a missing step 101 row still uses up the
            // single chance.
            GuideRecordMgr.Instance.AddTriggerVehiclerTimes(1); 
            List<GuideAttr> tempList = guideModel.QueryGuideAttr(101, 1);
            if (tempList != null && tempList.Count > 0)
            {
                GuideAttr attr = tempList[0];
                guideActionMgr.DealGuideAction(attr);
            }
        }
    }

    private void HeroInjure(Agent agent, AgentActionInjury actionInjury)
    {
        LevelSys tempLevelSys = LevelSys.Instance;
        Agent tempHero = tempLevelSys.GetHero();
        if (tempHero == null)
        {
            return;
        }
        if (tempLevelSys.GetLevelType() == LevelType.Level_Normal_Type)
        {
            AgentBlackBoard heroBlackBorad = tempHero.BlackBoard;
            // Fires when max health is at least double the current health, for example 100 over 50
            // gives 2.
            if (heroBlackBorad.BaseSetup.MaxHealth / heroBlackBorad.Health >= 2)
            {
                //只触发一次
                if (GuideRecordMgr.Instance.getTrrigeMedicalKitTimes() > 0)
                {
                    return;
                }
                // Counted before the active check, so an unmet activeCondition also spends the
                // one-time chance.
                GuideRecordMgr.Instance.AddUserMedicalKitTimes(1); 
                List<GuideAttr> tempList = guideModel.QueryGuideAttr(100, 1);
                if (tempList != null && tempList.Count > 0)
                {
                    GuideAttr as_attr = tempList[0];
                    bool ActiveGuide = GuideRecordMgr.Instance.CheckParam(as_attr.activeCondition);
                    if (!ActiveGuide)
                    {
                            // Skipping finishes the current guideStep rather than step 100 and
                            // passes that step's row count as its last substep.
                            int substepCount = guideModel.QueryGuideAttrSubstepCount(guideStep);
                            on_Trigger_Step_Finish(guideStep,substepCount);
                        return;
                    }
                    else
                    {
                        guideActionMgr.DealGuideAction(as_attr);
                    }
                }
                
            }
        }
    } 

    private void BacthOver(int m_batchGroupID, int index)
    {
        LevelSys tempLevelSys = LevelSys.Instance;
        // Needs a normal level with ID 110101, batch index 2 and the cursor on step 3; the
        // listener is removed only when all of these hold.
        if (tempLevelSys.GetLevelType() == LevelType.Level_Normal_Type
           && index == 2 && LevelSys.Instance.GetCurLevelID() == 110101
            && guideStep == 3)
        {
            Messenger.RemoveListener<int, int>("MSG_LEVEL_BATCH_OVER", BacthOver);
            List<GuideAttr> tempList = guideModel.QueryGuideAttr(guideStep, guideSubStep);
            if (tempList.Count > 0)
            {
                guideActionMgr.DealGuideAction(tempList[0]);
            }
        }
    }
    private void onMSG_ENEMY_BOTH(Agent target)
    {
        if (target == null)
        {
            return;
        }
        fristEnemy = target;
        // A null enemy is ignored and leaves the listener attached.
        Messenger.RemoveListener<Agent>("MSG_ENEMY_BORN", onMSG_ENEMY_BOTH);
    } 
    /// <summary>
    /// 退出guide
    /// </summary>
    public void Exit()
    {
        if (uiGuide != null)
        {
            uiGuide.InitUI();
        }
        if (guideFlockDataCenter != null)
        {
            guideFlockDataCenter.ClearDataCenter();
        }
    }
    /// <summary>
    /// 当触发条件完成的时候的调用
    /// </summary>
    public void on_Trriger_Guide(int tempGuideStep , int tempGuideSubStep)
    {
        // Called by GuideFlockTrigger when the hero enters a volume; an empty lookup does nothing.
        List<GuideAttr> tempList = guideModel.QueryGuideAttr(tempGuideStep, tempGuideSubStep);
        if (tempList.Count > 0)
        {
             
            // For auto or click rows, entering the volume runs the same substep's action; any
            // other finish moves on to the next substep.
            if (tempList[0].triggerFinish.Equals("auto"))
            {
                guideActionMgr.DealGuideAction(tempList[0]);
            }
            else if(tempList[0].triggerFinish.Contains("click"))
            {
                guideActionMgr.DealGuideAction(tempList[0]);
            }
            else
            {
                // For example, step 4 substep 2 looks up 4/3; if that row exists, the cursor moves
                // there and its action runs.
                int tempGuideSubStep0 = tempGuideSubStep + 1;
                List<GuideAttr> tempList0 = guideModel.QueryGuideAttr(tempGuideStep, tempGuideSubStep0);
                if (tempList0.Count > 0)
                {
                    guideSubStep = tempGuideSubStep0;
                    guideActionMgr.DealGuideAction(tempList0[0]);
                }
                else
                {
                    // With no next substep, isNextIndex 1 frees the action, resets the UI and
                    // starts the following step; any other value ends the guide.
                    if (tempList[0].isNextIndex == 1)
                    {
                        guideActionMgr.FreeAction();
                        uiGuide.InitUI();
                        int tempStep = tempGuideStep + 1;
                        guideSubStep = 1;
                        dealGuideStep(tempStep);
                    }
                    else
                    {
                        guideStartType = GuideStartType.Finish;
                        DoInstruction();
                    }
                }
            }
            
        }
    }
    /// <summary>
    /// Reads the given row's isNextIndex: a value above zero starts step+1 at substep 1, otherwise
    /// the run is marked Finish. If there is no row, nothing happens.
    /// </summary>
    public void on_Trigger_Step_Finish(int tempGuideStep , int tempGuideSubStep)
    {
        List<GuideAttr> tempList = guideModel.QueryGuideAttr(tempGuideStep, tempGuideSubStep);
        if (tempList.Count > 0)
        {
            GuideAttr tempAttr = tempList[0];
            if (tempAttr.isNextIndex > 0)
            {
                // start next guide step 
                int tempStep = tempGuideStep + 1;
                guideSubStep = 1;
                dealGuideStep(tempStep);
            }
            else
            {
                guideStartType = GuideStartType.Finish;
                // 其他操作
                DoInstruction();
            }
        }
    }
    /// <summary>
    /// 当前动作完成的时候调用
    /// </summary>
    /// <param name="tempGuideStep"></param>
    /// <param name="tempGuideSubStep"></param>
    public void on_Trigger_SubStep_Finish(int tempGuideStep, int tempGuideSubStep)
    {
        // Called by actions when their substep completes; the cursor moves to the following
        // substep, for example 2/1 to 2/2.
        int tempSubStep = tempGuideSubStep + 1;
        List<GuideAttr> tempAttrList = guideModel.QueryGuideAttr(tempGuideStep, tempSubStep);
        //完成的合计为0 时需要对exit 进行操作
        if (tempAttrList.Count == 0)
        {
            // With no further substep, the UI and action are cleared, then the step ends according
            // to the just-finished substep's isNextIndex.
            uiGuide.InitUI();
            guideActionMgr.FreeAction();
            on_Trigger_Step_Finish(tempGuideStep, tempGuideSubStep);
        }
        else
        {
            // A MSG_ condition defers the action until that message arrives; the cursor is set
            // first so that OnLoadUiFinish reads the new row.
            if (tempAttrList[0].condition != null && tempAttrList[0].condition.Contains("MSG_"))
            {
                //创建监听器
                guideSubStep = tempSubStep;
                nowRegisterName = tempAttrList[0].condition;
                Messenger.AddListener<string>(tempAttrList[0].condition, OnLoadUiFinish);
            }
            else if (tempAttrList[0].condition != null && tempAttrList[0].condition.Contains("boxcollider"))
            {
                // A boxcollider_ in condition or triggerFinish places the volume and also runs the
                // action at once; the volume's step and substep come from the row.
                guideSubStep = tempSubStep;
                guideFlockDataCenter.DectGuideFlockTrigge(tempAttrList[0]);
                //同时激活下一个动作
                guideActionMgr.DealGuideAction(tempAttrList[0]);
            }
            else if (tempAttrList[0].triggerFinish != null && tempAttrList[0].triggerFinish.Contains("boxcollider"))
            {
                guideSubStep = tempSubStep;
                guideFlockDataCenter.DectGuideFlockTrigge(tempAttrList[0]);
                guideActionMgr.DealGuideAction(tempAttrList[0]);
            }
            else
            {
                guideSubStep = tempSubStep;
                guideActionMgr.DealGuideAction(tempAttrList[0]);
            }
        }
    }
    /// <summary>
    /// 开始指导
    /// </summary>
    public void start()
    {
        // Resumes after the stored step: a stored 2 gives step 3, substep 1. LoadGuideUI then
        // requires that row's startMode to be UI.
        guideStartType = GuideStartType.UI;
        guideStep = GuideRecordMgr.Instance.getGuideStep() + 1;
        guideSubStep = 1;
        UIManager.Instance.LoadUI("UI/Prefab/Guide", LoadGuideUI);
    }

    /// <summary>
    /// 开始指导
    /// </summary>
    /// <param name="startStep"></param>
    /// <param name="file"></param>
    public void start(int startStep , string file = null)
    {
        guideStartType = GuideStartType.Game;
        if (file != null && !file.Equals(string.Empty))
        {
            // The flock file is read only when it exists as a TextAsset in Resources; otherwise no
            // volumes can be created.
            TextAsset textContent = Resources.Load("LocalConfig/SubLevelData/" + file) as TextAsset;
            if (textContent != null)
            {
                guideFlockDataCenter.Initialize(file, levelObjectMgr);
            }
        }
        int tempStep = GuideRecordMgr.Instance.getGuideStep() + 1;
        // Proceeds only when startStep is the next unplayed step, for example stored 1 and
        // startStep 2; otherwise the run is marked Finish without loading the UI.
        if (tempStep == startStep)
        {
            guideStep = startStep;
            guideSubStep = 1;
            if (startStep == 2)
            {
                // Step 2 turns auto fire off through the EnableAutoFire variable.
                CVar.GetSafeCvar("EnableAutoFire", true).Boolean = false;
            }
            UIManager.Instance.LoadUI("UI/Prefab/Guide", LoadGuideUI);
        }
        else
        {
            guideStartType = GuideStartType.Finish;
        }
    }

    public void ContinuGuide()
    {
        UIManager.Instance.LoadUI("UI/Prefab/Guide", LoadUIContinu);
    }
    /// <summary>
    /// Replaces any previous guide UI and resets it, without dispatching a step.
    /// </summary>
    public void LoadUIContinu(UIBase uibase)
    {
        if (uiGuide != null)
        {
            uiGuide.ClearUI();
            uiGuide = null;
        }
        uiGuide = uibase as UIGuide;
        uiGuide.InitUI();
    }
    public void LoadGuideUI(UIBase uibase)
    {
        if (uiGuide != null)
        {
            uiGuide.ClearUI();
            uiGuide = null;
        }
        uiGuide = uibase as UIGuide;
        uiGuide.InitUI();
        List<GuideAttr> tempList = guideModel.QueryGuideAttr(guideStep, guideSubStep);
        if (tempList != null && tempList.Count > 0)
        {
            String temp = tempList[0].startMode;
            // startMode must equal the current start type's name, so a Game row does not run when
            // started through start() and a UI row does not run through start(int); a mismatch or
            // a missing row ends the guide.
            if (temp != null && temp.Equals(guideStartType.ToString()))
            {
                dealGuideStep(guideStep);
            }
            else
            {
                guideStartType = GuideStartType.Finish;
                DoInstruction();
            }
        }
        else
        {
            guideStartType = GuideStartType.Finish;
            DoInstruction();
        }
    }
    /// <summary>
    /// The parameter hides the field, hence this.guideStep; the substep always restarts at 1.
    /// </summary>
    private void dealGuideStep(int guideStep)
    {
        this.guideStep = guideStep;
        guideSubStep = 1;
        List<GuideAttr> tempList = guideModel.QueryGuideAttr(guideStep, guideSubStep);
        if (tempList.Count > 0)
        {
            string flockStr = "boxcollider_";
            GuideAttr attr = tempList[0];
            // An unmet activeCondition stores the step as done and finishes it through the substep
            // numbered by its row count, which may chain into the next step.
            bool ActiveGuide = GuideRecordMgr.Instance.CheckParam(attr.activeCondition);
            if (!ActiveGuide)
            {
                int substepCount = guideModel.QueryGuideAttrSubstepCount(guideStep);
                GuideRecordMgr.Instance.SetGuideStep(guideStep);
                on_Trigger_Step_Finish(guideStep, substepCount);
                return;
            }
            //即时动作
            if (attr.condition.Equals("Immediately"))
            {
                // Immediately runs the action now and, if triggerFinish names a volume, also
                // places it with substep 1.
                guideActionMgr.DealGuideAction(attr);
                
                string triggerFinish = attr.triggerFinish;
                if (triggerFinish.Contains(flockStr))
                {
                    int beginIndex = triggerFinish.IndexOf(flockStr);
                    int flockID = int.Parse(triggerFinish.Substring(beginIndex + flockStr.Length, triggerFinish.Length - beginIndex - flockStr.Length));
                    guideFlockDataCenter.CreateFlockTrigger(flockID, guideStep);
                }
            }
            else if (attr.condition.Contains(flockStr))
            {
                //flock 触发
                string condition = attr.condition;
                // A boxcollider_ condition only places the volume; the action waits until the hero
                // enters it and on_Trriger_Guide runs.
                int beginIndex = condition.IndexOf(flockStr);
                int flockID = int.Parse(condition.Substring(beginIndex + flockStr.Length, condition.Length - beginIndex - flockStr.Length));
                guideFlockDataCenter.CreateFlockTrigger(flockID, guideStep); ;
                //创建guideflcokTrigger
            }
            else if(attr.condition.Contains("MSG_"))
            {
                //向game 消息
                string triggerFinish = attr.triggerFinish;
                if (triggerFinish != null && (triggerFinish.Contains(flockStr)))
                {
                    int beginIndex = triggerFinish.IndexOf(flockStr);
                    int flockID = int.Parse(triggerFinish.Substring(beginIndex + flockStr.Length, triggerFinish.Length - beginIndex - flockStr.Length));
                    guideFlockDataCenter.CreateFlockTrigger(flockID, guideStep);
                }
                //处理界面出来没
                guideStartType = GuideStartType.UI;
                // If the main menu already exists, the action runs directly instead of waiting for
                // a load message.
                if (attr.condition.Equals("MSG_LOAD_MAIN_FINISH") && HallSys.Instance.GetUIMainMenu() != null)
                {
                    guideActionMgr.DealGuideAction(attr);
                }
                else
                {
                    // Recorded so that SetExiteGame can detach the listener if the message never
                    // comes.
                    nowRegisterName = attr.condition;
                    Messenger.AddListener<string>(attr.condition, OnLoadUiFinish);
                }
            }
        }
    }

  
    /// <summary>
    /// 获取导航数据中心
    /// </summary>
    /// <returns></returns>
    public GuideFlockDataCenter GetGuideFlockDataCenter()
    {
        return guideFlockDataCenter;
    }

    /// <summary>
    /// 关卡结束的时候调用
    /// </summary>
    /// <param name="bSucc"></param>
    public void OnEndClearance(bool bSucc)
    {
        //清除UI的引导动画
        if (uiGuide != null)
        {
            // Clears the guide UI, the action and the volumes at level end. Unlike SetExiteGame,
            // it keeps any pending message listener and the start type.
            uiGuide.InitUI();
        }
        //清除action
        if (guideActionMgr != null)
        {
            guideActionMgr.FreeAction();
        }
        //清除 场景的 
        if (guideFlockDataCenter != null)
        {
            guideFlockDataCenter.ClearDataCenter();
        }
    }
    /// <summary>
    /// 退出游戏的时候调用
    /// </summary>
    public void SetExiteGame()
    {
        //清除UI的引导动画
        if (uiGuide != null)
        {
            uiGuide.InitUI();
        }
        //清除action
        if (guideActionMgr != null)
        {
            guideActionMgr.FreeAction();
        }
        //清除 场景的 
        if (guideFlockDataCenter != null)
        {
            guideFlockDataCenter.ClearDataCenter();
        }
        // Removes the pending message listener, then marks the run Finish.
        if (!nowRegisterName.Equals(string.Empty))
        {
            Messenger.RemoveListener<string>(nowRegisterName, OnLoadUiFinish);
        }
        guideStartType = GuideStartType.Finish;
    }
    void OnLoadUiFinish(string name)
    {
        // Unsubscribes using the string the message carries, so the removal matches only when the
        // sender passes the message name itself.
        Messenger.RemoveListener<string>(name, OnLoadUiFinish);
        // Uses the cursor that was set when the listener was added.
        List<GuideAttr> tempList = guideModel.QueryGuideAttr(guideStep, guideSubStep);
        if (tempList.Count > 0)
        {
            guideActionMgr.DealGuideAction(tempList[0]);
        }
    }
    /// <summary>
    /// 下一步操作
    /// </summary>
    public void DoInstruction()
    {
        int levelID = 0;
        // The highest unlocked normal level decides: at 110105 or below, with the run finished and
        // the main menu shown, a pointer is placed on the story button.
        if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
        {
            levelID = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;

            if (levelID <= 110105 && guideStartType == GuideStartType.Finish && HallSys.Instance.GetUIMainMenu() != null)
            {
                GameObject tempButtonGo = GameObject.Find("Client/UI Root/MainMenu/Container/btn_story");
                GameObject cameraObject = GameObject.Find("Client/UI Root/Camera");
                Camera tempCamera = cameraObject.GetComponent<Camera>();
                // The screen position minus half the screen gives a center-origin offset, for
                // example a button at (1200, 700) on 1920x1080 gives (240, 160).
                Vector3 screenWorldPos = tempCamera.WorldToScreenPoint(tempButtonGo.transform.position) - new Vector3(Screen.width / 2, Screen.height / 2, 0);
                //创建出来
                uiGuide.ShowGuideObejct();
                GameObject goTemp = Instance.uiGuide.fingersClick;
                goTemp.transform.localPosition = screenWorldPos;
                goTemp.SetActive(true);
            }
        }
    }

    public void FinishInstruction()
    {
        int levelID = 0;
        if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
        {
            levelID = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
            // Repeats DoInstruction's checks except the main menu one, then hides the pointer and
            // moves it back under the guide UI.
            if (levelID <= 110105 && guideStartType == GuideStartType.Finish )
            {
                GameObject goTemp = Instance.uiGuide.fingersClick;
                GameObject uiguideGo = uiGuide.transform.gameObject;
                goTemp.transform.parent = uiguideGo.transform;
                goTemp.SetActive(false);
            }
        }
    }
}
