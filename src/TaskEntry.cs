/*
 * Holds one mission's runtime state, linking a config row, a persisted state record and a game
 * variable that counts progress. init derives the task type and progress key from the config and
 * loads the saved state. It then auto-starts root missions (preid 0, nonzero initState) that are
 * still inactive, using VIP status for completion type 106 and otherwise comparing the highest
 * unlocked normal level against levelcondition. State changes are persisted through SetTaskState,
 * and the completion degree is then recomputed from the state.
 */
using UnityEngine;

/// <summary>
/// 任务数据条目
/// </summary>
public class TaskEntry
{
    public MissionConfig missionConfig;

    /// <summary>
    /// 任务id
    /// </summary>
    public int taskId;

    /// <summary>
    /// 任务完成度Key在gvar名
    /// </summary>
    public string missionCompleteValueKey;

    /// <summary>
    /// 任务类型
    /// </summary>
    public TaskType taskType;

    public StorageTaskStateModel taskStateModel;

    /// <summary>
    /// 任务完成条件
    /// </summary>
    public int missionCompeleteType;

    /// <summary>
    /// 任务状态
    /// </summary>
    public TaskState state; //任务状态

    /// <summary>
    /// 任务完成度
    /// </summary>
    public float compeletDegreed;

    public TaskEntry(int taskId, MissionConfig config, StorageTaskStateModel taskStateModel)
    {
        init(taskId, config, taskStateModel);
    }

    public void init(int taskId, MissionConfig config, StorageTaskStateModel taskStateModel)
    {
        this.taskId = taskId;
        missionConfig = config;
        this.taskStateModel = taskStateModel;

        //missionType
        if (config.missionType == 1)
            this.taskType = TaskType.Daily;
        else
            this.taskType = TaskType.Main;

        missionCompeleteType = config.missionComplete;      //任务完成条件
        // Casting to the enum and calling ToString gives the member name, or the plain digits when
        // no member has that value; that string is the game variable key.
        GameVarType gvarKey = (GameVarType)(config.missionComplete);

        missionCompleteValueKey = gvarKey.ToString();       //任务完成度值在gvar中的key

        // The saved state is used when one exists; with no record the task starts as Inactive.
        state = GetTaskState();

        #region --- 新手任务时 加载即设置进行中状态 ----
        // Only inactive root tasks are auto-started, so any state already saved is kept.
        if (state == TaskState.Inactive && missionConfig.preid == 0 && missionConfig.initState != 0)
        {
            if (missionConfig.missionComplete == 106)
            {
                if (UserMgr.Instance.IsVIP())
                {
                    state = TaskState.Finish;
                    SetTaskState(state);
                }
                else
                {
                    state = TaskState.Doing;
                    SetTaskState(state);
                }
            }
            else
            {
                //取出配置解锁的关卡ID
                int unlockID = missionConfig.levelcondition;
                // currID stays 0 when no normal level is unlocked. For example, with
                // levelcondition 5, a highest level of 7 starts the task, while 3 leaves it
                // Inactive and unsaved.
                int currID = 0;
                //取得本地已解锁的最高关卡ID
                if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
                    currID = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
                if (currID >= unlockID || unlockID == 0)
                {
                    state = TaskState.Doing;
                    SetTaskState(state);
                }
            }
        }
        #endregion

        InitCompeleteDegreed();
    }

    /// <summary>
    /// 从存储中初始化任务数据
    /// </summary>
    public void InitCompeleteDegreed()
    {
        // The sentinel values are -100 for Inactive, 100 for Finish and -1 for any other state
        // such as Receive; only Doing gives a real percentage.
        if (state == TaskState.Inactive)
        {
            compeletDegreed = -100;
        }
        else if (state == TaskState.Finish)
        {
            compeletDegreed = 100;
        }
        else if (state == TaskState.Doing)
        {
            int value = GetMissionCompeleteValue();
            int countValue = missionConfig.missionCompleteNum;
            float v = float.Parse(value.ToString());
            // Float division gives a percentage; for example, progress 3 of missionCompleteNum 5
            // gives 3 / 5 * 100 = 60.
            compeletDegreed = v / countValue * 100;
        }
        else //rece
        {
            compeletDegreed = -1;
        }
    }

    public TaskState GetTaskState()
    {
        // Looked up by taskId in the storage model.
        StorageTaskStateData data = taskStateModel.GetLocalData(taskId);
        if (data != null)
        {
            int state = (int)data.TaskSate;
            return (TaskState)state;
        }
        return TaskState.Inactive;
    }

    public void SetTaskState(int Tstate)
    {
        this.state = (TaskState)Tstate;
        taskStateModel.AddLocalData(taskId, Tstate);
    }

    public void SetTaskState(TaskState type)
    {
        this.state = type;
        taskStateModel.AddLocalData(taskId, (int)type);
    }

    public int GetMissionCompeleteValue()
    {
        // Reads the progress counter from the game variable named by the key, defaulting to 0.
        return (int)(GameVar.GetSafeGvar(this.missionCompleteValueKey, 0).Integer);
    }

    public void SetMissionCompeleteValue(int value)
    {
        // Reaching the target persists Finish, bumps the manager's completion count and, for main
        // tasks, asks the manager to trigger the next task.
        if (value >= missionConfig.missionCompleteNum)
        {
            SetTaskState(TaskState.Finish);
            //成功完成一个任务
            TaskMgr.Instance.AddGetCount();
            if(taskType == TaskType.Main)
            {
                TaskMgr.Instance.TrriggerNextTask(this);
            }
        }
        // The value is written after the state change, so the following recompute sees Finish and
        // yields 100.
        GameVar.GetSafeGvar(this.missionCompleteValueKey, 0).Integer = value;
        InitCompeleteDegreed();
    }

    public void StartEntry()
    {
        SetTaskState(TaskState.Doing);
        state = TaskState.Doing;
        InitCompeleteDegreed();
    }

    /// <summary>
    /// 每日刷新
    /// </summary>
    public void ResetTask()
    {
        // Only daily root tasks are reset; other tasks only have their degree recomputed.
        if (taskType == TaskType.Daily && missionConfig.preid == 0 && missionConfig.initState != 0)
        { 
            if(missionConfig.missionComplete == 106)
            {
                if (UserMgr.Instance.IsVIP())
                {
                    state = TaskState.Finish;
                    SetTaskState(state);
                }
                else
                {
                    state = TaskState.Doing;
                    SetTaskState(state);
                }
            }
            else
            {
                //取出配置解锁的关卡ID
                int unlockID = missionConfig.levelcondition;
                int currID = 0;
                //取得本地已解锁的最高关卡ID
                if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
                    currID = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
                if (currID >= unlockID || unlockID == 0)
                {
                    state = TaskState.Doing;
                    SetTaskState(TaskState.Doing);
                    // Clears the progress counter for the new day; if missionCompleteNum is 0 or
                    // less, this call immediately finishes the task.
                    SetMissionCompeleteValue(0);
                }
                else
                {
                    // Unlike init, a still-locked daily task is explicitly saved as Inactive.
                    state = TaskState.Inactive;
                    SetTaskState(state);
                }
            }
        }
        InitCompeleteDegreed();
    }

    public float GetCompeleteDegreed()
    {
        return compeletDegreed;
    }

    /// <summary>
    /// Marks the reward as taken, which sets the degree to -1.
    /// </summary>
    public void DealAfterGetReward()
    {
        SetTaskState(TaskState.Receive);
        InitCompeleteDegreed();
    }

    /// <summary>
    /// Re-checks the level condition for root tasks, for example after a level unlock. The current
    /// state is not checked, so a matching task is set to Doing whatever its state.
    /// </summary>
    public void UnlockLevel()
    {
        if (missionConfig.preid == 0 && missionConfig.initState != 0)
        {
            int unlockID = missionConfig.levelcondition;
            int currID = 0;
            if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
                currID = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
            if (currID >= unlockID || unlockID == 0)
            {
                state = TaskState.Doing;
                SetTaskState(state);
                InitCompeleteDegreed();
            }
        }
    }

}
