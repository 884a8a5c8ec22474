/*
 * Tracks mission progress and rewards, driving TaskEntry objects built from the mission table and
 * from the Inactive table of activity thresholds. A singleton created on first access loads the
 * saved state, indexes each entry by task id and by completion type, and resets daily tasks if the
 * stored day differs from today. Game events arrive through Messenger listeners and become
 * completion-type codes that add to or set progress on the matching entries. Claiming a reward
 * adds goods and may raise the saved activity value past Inactive thresholds. It also keeps
 * canGetCount in step with the task UI.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class TaskMgr
{
    private static TaskMgr m_Instance;
    /// <summary>
    /// Maps a mission completion type to the entries that share it, keyed by task id; progress
    /// events look up their sets here.
    /// </summary>
    private Dictionary<int, Dictionary<int, TaskEntry>> Alist = new Dictionary<int, Dictionary<int, TaskEntry>>();
    /// <summary>
    /// Holds every entry keyed by task id, for iteration, daily reset and next-task lookup.
    /// </summary>
    private Dictionary<int, TaskEntry> datas = new Dictionary<int, TaskEntry>();
    private TaskModel model;
    private InActiveModel inActiveModel;
    private StorageTaskStateModel taskStateModel;

    private StorageModel ActiveValueModel;
    /// <summary>
    /// Holds the accumulated activity points, saved as a string through ActiveValueModel.
    /// </summary>
    private ObscuredFloat ActiveValue;

    private StorageModel TaskTimeModel;
    /// <summary>
    /// Holds the day of month on which daily tasks were last reset; a stored 0 means it was never
    /// set.
    /// </summary>
    private ObscuredFloat TaskTimeValue;

    private StorageModel VipGetTimeModel;
    /// <summary>
    /// Holds the server timestamp, in seconds, of the last VIP daily reward; 0 means none has been
    /// granted yet.
    /// </summary>
    private ObscuredFloat VipGetTimeValue;

    // 走活度奖励列表
    private List<Inactive> activeList;

    //可领取任务数
    public int canGetCount = 0;

    public TaskMgr()
    {
        // Listeners are registered before any data is loaded, so the first access to Instance
        // starts receiving game events.
        AddListener();

        taskStateModel = LocalStorageMgr.Instance.GetLocalData<StorageTaskStateModel>(GoodsFactory.Types.TFire_TaskState);

        ActiveValueModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Active);
        // An empty stored string yields 0; otherwise the text is parsed as a float.
        ActiveValue = !string.IsNullOrEmpty(ActiveValueModel.SaveValue.ToString()) ? float.Parse(ActiveValueModel.SaveValue.ToString()) : 0.0f;

        TaskTimeModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_TaskTime);
        int day = System.DateTime.Now.Day;
        TaskTimeValue = !string.IsNullOrEmpty(TaskTimeModel.SaveValue.ToString()) ? float.Parse(TaskTimeModel.SaveValue.ToString()) : 0.0f;
        // On first run the current day is stored, so the check at the end of the constructor does
        // not reset daily tasks at once.
        if (TaskTimeValue == 0)
        {
            TaskTimeValue = day;
            TaskTimeModel.SaveValue = day.ToString();
            TaskTimeModel.Save();
        }

        VipGetTimeModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_VipGetRewardTime);
        VipGetTimeValue = !string.IsNullOrEmpty(VipGetTimeModel.SaveValue.ToString()) ? float.Parse(VipGetTimeModel.SaveValue.ToString()) : 0.0f;

        model = new TaskModel();
        inActiveModel = new InActiveModel();
        activeList = inActiveModel.QueryInAvtiveAllData();

        canGetCount = 0;

        List<MissionConfig> list = model.QueryMissionAllData();
        for (int i = 0; i < list.Count; i++)
        {
            MissionConfig config = list[i];

            // Each entry reads its own state from taskStateModel; an entry already at Finish
            // counts as one claimable reward.
            TaskEntry entry = new TaskEntry(config.id, config, taskStateModel);
            if (entry.state == TaskState.Finish)
            {
                AddGetCount();
            }

            TaskType taskType = entry.taskType;
            int type = entry.missionCompeleteType;

            // A duplicate task id in the mission table throws here.
            datas.Add(entry.taskId, entry);

            // Both branches group the entry under its completion type and create the inner
            // dictionary on first use.
            if (taskType == TaskType.Daily)
            {
                 Dictionary<int, TaskEntry> entrySet = Alist.ContainsKey(type) ? Alist[type] : new Dictionary<int, TaskEntry>();
                 entrySet.Add(entry.taskId, entry);
                 Alist[type] = entrySet;
            }
            else
            {
                if (Alist.ContainsKey(type))
                {
                    Dictionary<int, TaskEntry> entrySet = Alist[type];
                    entrySet.Add(entry.taskId, entry);
                }
                else
                {
                    Dictionary<int, TaskEntry> entrySet = new Dictionary<int, TaskEntry>();    
                    entrySet.Add(entry.taskId, entry);
                    Alist.Add(type, entrySet);
                }
            }
        }

        // This runs after all entries exist, so ReSetDailyTask can reach them. Only the day of
        // month is compared, so any change of day number triggers the reset and saves the new day.
        if (day != TaskTimeValue) //日常任务重置
        {
            TaskTimeModel.SaveValue = day.ToString();
            TaskTimeModel.Save();
            TaskTimeValue = day;
            ReSetDailyTask();
        }
    }
    

    public static TaskMgr Instance
    {
        get
        {
            // The manager is created on first access; Dispose clears m_Instance, so the next
            // access builds a fresh manager and reloads storage.
            if (m_Instance == null)
            {
                m_Instance = new TaskMgr();
            }
            return m_Instance;
        }
    }

    public void Init()
    { 
    }

    public void ReSetDailyTask()
    {
        // Only Daily entries are reset; main tasks keep their progress.
        foreach(int tId in datas.Keys)
        {
            TaskEntry entry = datas[tId];
            if (entry.taskType == TaskType.Daily)
            {
                entry.ResetTask();
            }
        }
    }

    public void DectDailyTask()
    {
        // Applies the constructor's day check while the game keeps running; the stored text is
        // read back and parsed as the new TaskTimeValue.
        int day = System.DateTime.Now.Day;
        if (day != TaskTimeValue) //日常任务重置
        {
            TaskTimeModel.SaveValue = day.ToString();
            TaskTimeModel.Save();
            TaskTimeValue = !string.IsNullOrEmpty(TaskTimeModel.SaveValue.ToString()) ? float.Parse(TaskTimeModel.SaveValue.ToString()) : day;
            ReSetDailyTask();
        }
    }

    //-----------------监听任务相关数据-----------------------------
    
    public void AddListener()
    {
        // Each event name is paired with a handler that turns it into progress on one or more
        // completion types. RemoveListener must unregister the same pairs with the same generic
        // signatures.
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", On_Battle_Victory);       
        Messenger.AddListener<int, GunData, int>("MSG_STRENGTHEN_WEAPON", On_Strength_Weapon);        
        Messenger.AddListener<GunData>("MSG_BUY_WEAPON", On_Buy_Weapon);       
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", On_Enemy_Death);
        Messenger.AddListener("MSG_PVP_BATTLE_FINISH", On_PvP_Finish);
        Messenger.AddListener("MSG_ENDLESS_BATTLE_FINISH", On_EndLess_Finish);
        Messenger.AddListener<int>("MSG_USEITEM", On_Use_Item);
        Messenger.AddListener<int>("MSG_ENDLESS_ENEMY_BATCH_OVER", EndlessBatchOver);
        Messenger.AddListener("MSG_GET_NAME_SUCCE", On_Get_Name_Suncess);
        Messenger.AddListener<int>("MSG_UPDATA_LEVEL", On_Up_Level);
    }

    public void RemoveListener()
    {
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", On_Battle_Victory);        
        Messenger.RemoveListener<int, GunData, int>("MSG_STRENGTHEN_WEAPON", On_Strength_Weapon);    
        Messenger.RemoveListener<GunData>("MSG_BUY_WEAPON", On_Buy_Weapon);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", On_Enemy_Death);
        Messenger.RemoveListener("MSG_PVP_BATTLE_FINISH", On_PvP_Finish);
        Messenger.RemoveListener("MSG_ENDLESS_BATTLE_FINISH", On_EndLess_Finish);
        Messenger.RemoveListener<int>("MSG_USEITEM", On_Use_Item);
        Messenger.RemoveListener<int>("MSG_ENDLESS_ENEMY_BATCH_OVER", EndlessBatchOver);
        Messenger.RemoveListener("MSG_GET_NAME_SUCCE", On_Get_Name_Suncess);
        Messenger.RemoveListener<int>("MSG_UPDATA_LEVEL", On_Up_Level);
    }

    public void AddTimeResListener()
    {
        // GetTaskReawad relies on this for completion type 106, whose reward is granted only when
        // the server time response reaches OnQueryTimeRes.
        Net.HttpHelper.HH.AddListener(rallario.CSCmdType.GET_SERVER_TIME_RES,OnQueryTimeRes);
    }

    public void RemoveTimeResListener()
    {
        Net.HttpHelper.HH.RemoveListener(rallario.CSCmdType.GET_SERVER_TIME_RES,OnQueryTimeRes);
    }


//---------------管理任务数据状态-----------------
    public Dictionary<int, TaskEntry> GetDailyShowTaskList()
    {
        // Keeps visible Daily entries whose GetCompeleteDegreed result is at least -1. It then
        // orders them by compeletDegreed descending, then by configured order, then by task id,
        // and rebuilds a dictionary from that sorted sequence.
        Dictionary<int,TaskEntry> dataList = new Dictionary<int,TaskEntry>();
        foreach (TaskEntry entry in datas.Values)
        {
            if (entry.state != TaskState.Hide && entry.taskType == TaskType.Daily && entry.GetCompeleteDegreed() >= -1)
            {
                dataList.Add(entry.taskId, entry);
            }
        }
        dataList = (dataList.OrderByDescending(p => p.Value.compeletDegreed).ThenBy(p => p.Value.missionConfig.order).ThenBy(p => p.Key)).ToDictionary(o => o.Key, o => o.Value);

        return dataList;
    }

    public Dictionary<int, TaskEntry> GetMainShowTaskList()
    {
        // Works like the daily list but for Main entries, and without the Hide filter.
        Dictionary<int,TaskEntry> dataList = new Dictionary<int,TaskEntry>();
        foreach (TaskEntry entry in datas.Values)
        {
            if (entry.taskType == TaskType.Main && entry.GetCompeleteDegreed() >= -1)
            {
                dataList.Add(entry.taskId, entry);
            }
        }
        dataList = (dataList.OrderByDescending(p => p.Value.compeletDegreed).ThenBy(p => p.Value.missionConfig.order).ThenBy(p => p.Key)).ToDictionary(o => o.Key, o => o.Value);

        return dataList;
    }

    public void GetTaskReawad(TaskEntry entry)
    {
        // Completion type 106 does not grant the passed entry directly. It asks the server for the
        // time, and OnQueryTimeRes later grants the reward of task 6 if the VIP check and the day
        // check pass.
        if (entry.missionConfig.missionComplete == 106)
        { 
            rallario.GetServerTimeReq req = new rallario.GetServerTimeReq();
            Net.HttpHelper.HH.SendMsg(rallario.CSCmdType.GET_SERVER_TIME_REQ, req);
        }
        else
        {
            GetRewardGoods(entry);
        }
    }

    public void GetRewardGoods(TaskEntry entry)
    {
        int act = entry.missionConfig.inactive;
        // A value of -1 means the mission gives no activity points.
        if (act != -1)
        {
            AddActive(act);
        }
        // The change type is set before goods are added, so the additions are recorded as task
        // rewards.
        DataStatistics.changeType = ChangeType.TaskReward;
        Reward reward = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, entry.missionConfig.rewardId);
        GoodsFactory.GoodsStandard[] goods = GoodsFactory.RewardConvertGoods(reward);
        GoodsFactory.AddGoods(goods);

        // The entry's state is updated and canGetCount is decremented before the reward UI is
        // shown.
        entry.DealAfterGetReward();
        DelGetCount();

        UIRewardMgr.Instance.LoadUIByReward(reward.id, false, "", UIRewardMgr.ShowState.Get);
    }

    public void TrriggerNextTask(TaskEntry entry)
    {
        int missionId = entry.missionConfig.nextid;
        // A nextid of 0 means the mission has no follow-up. Any other value must be a key of
        // datas, since the indexer throws otherwise.
        if (missionId == 0)
        {
            return;
        }
        TaskEntry next = datas[missionId];
        if (next != null)
        {
            next.StartEntry();
        }
    }

    //-------------------监听回调----------------------

    public void On_Battle_Victory(LevelType type, int curLevelID)
    {
        // Endless victories count toward none of these types; EndlessBatchOver and
        // On_EndLess_Finish handle them.
        if (type == LevelType.Level_Endless_Type)
        {
            return;
        }

        foreach (TaskEntry entry in datas.Values)
        {
            // Hidden entries get a chance to unlock on every non-endless victory.
            if (entry.state == TaskState.Hide)
            {
                entry.UnlockLevel();
            }
        }

        // Type 4 counts every non-endless level cleared, guard levels included.
        AddMissionTypeDate(4, 1); //通关关卡

        if (type == LevelType.Level_Guard_Type)
        {
        }
        else if (type == LevelType.Level_Normal_Type)
        {
            AddMissionTypeDate(101, 1); //通关Boss关卡

            // A level id that is also a completion-type key in Alist counts as a mission for
            // clearing that specific level.
            if (Alist.ContainsKey(curLevelID))
            {
                AddMissionTypeDate(curLevelID, 1);

            }
        }
    }

    public void AddMissionTypeDate(int MissionType, int addValue)
    {
        // MissionType must be a key of Alist, since the indexer throws otherwise. The new value
        // comes from the first entry in the set plus the increment, added once, and is written to
        // every entry still Doing, so the set shares one counter. Example: if the first entry
        // holds 3 and addValue is 1, each Doing entry is set to 4.
        Dictionary<int, TaskEntry> set = Alist[MissionType];
        if (set != null)
        {
            foreach (TaskEntry entry in set.Values)
            {
                addValue = entry.GetMissionCompeleteValue() + addValue;
                break;
            }

            foreach (TaskEntry entry in set.Values)
            {
                if (entry.GetTaskState() == TaskState.Doing)
                {
                    entry.SetMissionCompeleteValue(addValue);
                }
            }
        }
    }

    public void SetMissionTypeDate(int MissionType, int value)
    {
        // Writes an absolute value instead of adding one, for progress that mirrors a current
        // total such as weapon count or player level.
        Dictionary<int, TaskEntry> set = Alist[MissionType];
        if (set != null)
        {
            foreach (TaskEntry entry in set.Values)
            {
                if (entry.GetTaskState() == TaskState.Doing)
                {
                    entry.SetMissionCompeleteValue(value);
                }
            }
        }
    }

    public void On_Enemy_Death(Agent agent, AgentActionDeath action)
    {
        // A head shot advances types 102, 103 and 5; any other kill advances only 103. Type 6
        // advances on every death.
        if (action.BodyPart == BodyPart.Head)
        {
            AddMissionTypeDate(102, 1); //爆头击杀
            AddMissionTypeDate(103, 1); //击杀Enemy
            AddMissionTypeDate(5, 1);//危险关卡击杀DUI
        }
        else
        {
            AddMissionTypeDate(103, 1); //击杀Enemy
        }
        AddMissionTypeDate(6, 1);//爆头击杀，击杀，消灭DUIK
    }

    public void On_Strength_Weapon(int type, GunData data, int times)
    {
        // Only type 1 counts, and the number of upgrades in times is added in one step.
        if (type == 1)
        {
            AddMissionTypeDate(2, times); //强化枪械
            AddMissionTypeDate(104, times); //强化枪械 DUI
        }
    }

    public void On_Buy_Weapon(GunData data)
    {
        // Sets progress to the number of weapons now in the bag rather than adding one per
        // purchase.
        int count = GunMgr.Instance.GetBagWeapon().Count;
        SetMissionTypeDate(1, count);
    }

    public void On_PvP_Finish()
    {
        AddMissionTypeDate(105, 1);//参加竞技场
    }

    public void On_EndLess_Finish()
    {
        AddMissionTypeDate(107, 1);//参加无尽模式
    }

    public void On_Use_Item(int id)
    {
        AddMissionTypeDate(108, 1);//使用物品
    }


//---------------------走活度相关----------------
    //增加走活度
    public void AddActive(int value)
    {
        // Example: with 40 points and a value of 20, the total becomes 60. Thresholds 50 and 60
        // are granted, but 40 is not, since it was already reached, so each threshold pays out
        // once as points rise.
        int oldValue = int.Parse(ActiveValue.ToString());

        ActiveValue += value;
        for (int i = 0; i < activeList.Count; i++)
        {
            Inactive config = activeList[i];
        
            if (config.inactive > oldValue && config.inactive <= ActiveValue)
            {
                GetActiveReward(config);
            }
        }

        // The total is saved after rewards are granted, so the stored value includes this
        // increase.
        ActiveValueModel.SaveValue = ActiveValue.ToString();
        ActiveValueModel.Save();
    }

    //设置走活度
    public void SetActive(int value)
    {
        // Sets the total without granting any threshold reward.
        ActiveValue = value;
        ActiveValueModel.SaveValue = ActiveValue.ToString();
        ActiveValueModel.Save();
    }

    public int GetActive()
    {
        return int.Parse(ActiveValue.ToString());
    }

    public void GetActiveReward(Inactive config)
    {
        // Grants only the threshold's reward goods; no popup is shown and canGetCount does not
        // change.
        DataStatistics.changeType = ChangeType.TaskReward;
        Reward reward = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, config.rewardId);
        GoodsFactory.GoodsStandard[] goods = GoodsFactory.RewardConvertGoods(reward);
        GoodsFactory.AddGoods(goods);
    }

    public void Dispose()
    {
        // Unregisters events and drops all data; clearing m_Instance makes the next Instance
        // access build a new manager. Only RemoveTimeResListener removes the time response
        // listener.
        RemoveListener();
        Alist.Clear();
        datas.Clear();
        m_Instance = null;

        model = null;
        taskStateModel = null;
        inActiveModel = null;
        if (activeList != null)
        {
            activeList.Clear();
            activeList = null;
        }
    }

    public void AddGetCount()
    {
        // Each change broadcasts MSG_UP_TASK_UI so the task UI can refresh its claimable count.
        canGetCount++;
        Messenger.Broadcast("MSG_UP_TASK_UI");
    }
    public void DelGetCount()
    {
        canGetCount--;
        Messenger.Broadcast("MSG_UP_TASK_UI");
    }

    public void BuyVipGift()
    {
        // Type 106 is the completion type whose reward goes through the server-time path in
        // GetTaskReawad.
        AddMissionTypeDate(106, 1);
    }

    public void EndlessBatchOver(int batch)
    { 
        // Type 7 keeps the highest endless batch reached, on every entry of that type whatever its
        // state. Example: a value of 3 becomes 5 on batch 5 but stays 3 on batch 2.
        Dictionary<int, TaskEntry> set = Alist[7];

        foreach (TaskEntry entry in set.Values)
        {
            if (entry.GetMissionCompeleteValue() < batch)
            {
                entry.SetMissionCompeleteValue(batch);
            }  
        }
    }

    public void On_Get_Name_Suncess()
    {
        AddMissionTypeDate(10, 1);
    }

    public void On_Up_Level(int level)
    {
        // Sets type 8 to the player level reported by the event.
        SetMissionTypeDate(8, level);
    }

    public void On_Up_Dan_Grading(int nowGrand)
    {
        // Sets type 9 to the current grading value.
        SetMissionTypeDate(9, nowGrand);
    }


    //-----------------------------点击模式前往系统-------------------
    public void DoTask(TaskEntry entry)
    {
        // Each UI opened below receives this action, which closes the jobs UI.
        System.Action closeAction = () => 
        {
            UIJobsMgr.Instance.CloseSelf();
        };


        // goopenui names the screen to open; values that match no branch do nothing.
        if (entry.missionConfig.goopenui.Equals("UIStoryLevelUI"))
        {
            UIStoryLevelMgr.Instance.LoadUI(closeAction);
        }
        else if (entry.missionConfig.goopenui.Equals("StorageUI"))
        {
            StorageMgr.Instance.LoadUI(closeAction);
        }
        else if (entry.missionConfig.goopenui.Equals("PVPMatchingUI"))
        {
            // PvP is gated on level 160101 being unlocked. If it is, a rank query of type 1 for
            // places 1 to 5 is sent, and OnQueryRankRes opens the screen when the answer arrives.
            // A new user gets a random-name request instead.
            if (IsGameModeUnlck(160101))
            {
                Net.HttpHelper.HH.AddListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
                if (UserMgr.Instance.IsNewUser()) //如果是新手需要先设置昵称
                {
                    Net.HttpHelper.HH.SendMsg(rallario.CSCmdType.CS_RAND_NAME_REQ, new rallario.CSRandNameReq
                    {
                        Sex = 1
                    });
                }
                else
                {
                    rallario.CSQueryRankReq req = new rallario.CSQueryRankReq();
                    req.rank_type = 1;
                    req.start = 1;
                    req.end = 5;
                    Net.HttpHelper.HH.SendMsg(rallario.CSCmdType.CS_QUERY_RANK_REQ, req);
                }
            }

        }
        else if (entry.missionConfig.goopenui.Equals("UIShopUI"))
        {
            UIShopMgr.Instance.LoadUI(closeAction);
        }
        else if (entry.missionConfig.goopenui.Equals("EndlessUI"))
        {
            // Endless mode uses the same flow, gated on level 140101 and using rank type 2.
            if (IsGameModeUnlck(140101))
            {
                Net.HttpHelper.HH.AddListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
                if (UserMgr.Instance.IsNewUser()) //如果是新手需要先设置昵称
                {
                    Net.HttpHelper.HH.SendMsg(rallario.CSCmdType.CS_RAND_NAME_REQ, new rallario.CSRandNameReq
                    {
                        Sex = 1
                    });
                }
                else
                {
                    rallario.CSQueryRankReq req = new rallario.CSQueryRankReq();
                    req.rank_type = 2;
                    req.start = 1;
                    req.end = 5;
                    Net.HttpHelper.HH.SendMsg(rallario.CSCmdType.CS_QUERY_RANK_REQ, req);
                }
            }
        }
        else if (entry.missionConfig.goopenui.Equals("UIChangeName"))
        {
            POPMgr.POPWindow(POPMgr.POPTYPE.ChangeName, new string[] { "" });          
        }
    }


    private void OnQueryTimeRes(Net.Message msg)
    {
        if (msg != null)
        {
            if (UserMgr.Instance.IsVIP())
            {
                TaskEntry needGetEntry = null;
                rallario.GetServerTimeRes res = msg.Body<rallario.GetServerTimeRes>();
                // A stored 0 means no VIP reward has been granted yet, so the current server time
                // is saved and task 6 is rewarded at once.
                if (VipGetTimeValue == 0) //还未领取过
                {
                    VipGetTimeModel.SaveValue = res.cur_timestamp_ins.ToString();
                    VipGetTimeModel.Save();
                    VipGetTimeValue = res.cur_timestamp_ins;
                    // 发VIP月卡奖励 
                    if (datas.ContainsKey(6))
                    {
                        needGetEntry = datas[6];
                    }
                }
                else
                {
                    // Both timestamps are seconds from the Unix epoch, turned into local dates.
                    // The reward repeats once the local calendar day changes, even if less than a
                    // day has passed, as with two times an hour apart across midnight.
                    System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                    System.DateTime now = dtStart.AddSeconds(res.cur_timestamp_ins);
                    System.DateTime old = dtStart.AddSeconds(VipGetTimeValue);

                    if (now.Year != old.Year || now.Month != old.Month || now.Day != old.Day) //跨天更新
                    {
                        VipGetTimeModel.SaveValue = res.cur_timestamp_ins.ToString();
                        VipGetTimeModel.Save();
                        VipGetTimeValue = res.cur_timestamp_ins;
                        // 发VIP月卡奖励                        
                        if (datas.ContainsKey(6))
                        {
                            needGetEntry =  datas[6];
                        }
                    }
                }

                // Task 6 is rewarded only when it exists in datas and this response started a new
                // day.
                if (needGetEntry != null)
                {
                    GetRewardGoods(needGetEntry);
                }
            }
        }
    }

    private void OnQueryRankRes(Net.Message msg)
    {
        if (msg != null)
        {
            System.Action closeAction = () =>
            {
                UIJobsMgr.Instance.CloseSelf();
            };

            rallario.CSQueryRankRes res = msg.Body<rallario.CSQueryRankRes>();
            // rank_type 1 is the PvP query from DoTask; any other value opens the endless screen.
            // The listener is removed on both paths, so each DoTask request is handled once.
            if (res.rank_type == 1)
            {
                PVPRankMgr.Instance.LoadUI(closeAction, res);
            }
            else
            {
                EndlessMgr.Instance.LoadUI(closeAction, res);
            }
            Net.HttpHelper.HH.RemoveListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
        }
        else
        {
            Net.HttpHelper.HH.RemoveListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
            return;
        }
    }

    public bool IsGameModeUnlck(int levelID,bool needTip = true)
    {
        // Returns true when GM.Instance.IsUnlockAllMode() is true or the prerequisite level
        // attr.unlock1 has at least one star. Otherwise it returns false and, when needTip is set
        // and a prerequisite exists, shows a tip naming that level.
        if (GM.Instance.IsUnlockAllMode())
        {
            return true;
        }

        LevelAttr attr = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, levelID);
        if (LevelPatternMgr.Instance.GetStarBylevelID(attr.unlock1) > 0)
        {
            return true;
        }
        else
        {
            if (attr.unlock1 != -1)
            {
                LevelAttr unlockAttr = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, attr.unlock1);
                if (needTip)
                {
                    TipMgr.Instance.setTipInfo("通关" + unlockAttr.name + "解锁");
                }
            }
            return false;
        }
    }
}
