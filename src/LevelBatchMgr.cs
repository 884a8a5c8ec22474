/*
 * Groups a level's enemy flocks into LevelBatch objects keyed by trigger group number and drives
 * them for the level's lifetime. Initialize reads every flock from the data center and subscribes
 * to MSG_LEVEL_TRIGGER_DONE. Start starts each batch and schedules a repeating update through
 * Timer, and each trigger message then spawns one flock of its group. IsAllBatchOver latches once
 * every batch reports over. Uninitialize, or ClearBatch alone, tears the batches and timer down,
 * so the expected order is Initialize, Start, then Uninitialize.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

/// <summary>
/// 关卡的一波波的敌人波预创建管理
/// </summary>
public class LevelBatchMgr
{
    public LevelBatchMgr()
    {
    }

    /// <summary>
    /// 用groupid对应起来，提供c#的普通接口
    /// </summary>
    Dictionary<int, LevelBatch> m_batchMap = new Dictionary<int, LevelBatch>();
    /// <summary>
    /// Latched to true by IsAllBatchOver and reset only in Initialize.
    /// </summary>
    bool m_bAllBatchOver;
    
    // public methods
    /// <summary>
    /// c#层初始化
    /// </summary>
    /// <param name="batchDataCenter"></param>
    public void Initialize(LevelBatchDataCenter batchDataCenter, LevelAttr levelConfig)
    {
        m_bAllBatchOver = false;

        // With no level config it returns before reading flocks and before subscribing, so trigger
        // messages never reach this instance.
        if(levelConfig == null)
            return;

        LevelDataInfo dataInfo = batchDataCenter.GetDataInfo();
        if(dataInfo != null)
        {
            int groupID = 0;
            // The map isn't cleared here, so ClearBatch must run between levels; otherwise flocks
            // are appended to batches left over from the previous level.
            for (int i = 0; i < dataInfo.LevelFlockCount; i++)
            {
                groupID = dataInfo.Flock[i].Trigger.groupNo;
                // The first flock seen for a group creates and initializes its batch; later flocks
                // with that group only go through AddBatchData.
                if (!m_batchMap.ContainsKey(groupID))
                {
                    m_batchMap.Add(groupID, new LevelBatch());
                    m_batchMap[groupID].Initialize(groupID, batchDataCenter);
                }
                // 添加Batch后该Batch会进行排序
                m_batchMap[groupID].AddBatchData(dataInfo.Flock[i]);
            }
        }

        Messenger.AddListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", onMsg_MSG_LEVEL_TRIGGER_DONE);
    }

    /// <summary>
    /// c#层反初始化(退出关卡时需要主动调用该接口)
    /// </summary>
    public void Uninitialize()
    {
        ClearBatch();

        Messenger.RemoveListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", onMsg_MSG_LEVEL_TRIGGER_DONE);
    }

    public void ClearBatch()
    {
        if (updateTimer != null)
        {
            Timer.Instance.Remove(updateTimer);
        }

        foreach (var kv in m_batchMap)
        {
            m_batchMap[kv.Key].UnInitialize();
        }

        m_batchMap.Clear();
    }

    /// <summary>
    /// 进入关卡时调用(由mode调用，具体视关卡类型而定，mode只负责提供入口调用)
    /// </summary>
    public void Start()
    {
        foreach (var kv in m_batchMap)
        {
            m_batchMap[kv.Key].Start();
        }

        // The handle is kept so ClearBatch can remove the timer; onTimer_Update passes each tick
        // on to every batch.
        updateTimer = Timer.Instance.Add(2.0f, -1, onTimer_Update);
    }

    object updateTimer;
    private void onTimer_Update()
    {
        foreach (var kv in m_batchMap)
        {
            m_batchMap[kv.Key].onTimer_Update();
        }
    }

    /// <summary>
    /// 触发条件响应
    /// </summary>
    /// <param name="nGroupID"></param>
    /// <param name="nFlockID"></param>
    /// <param name="nTriggerCount"></param>
    private void onMsg_MSG_LEVEL_TRIGGER_DONE(int nGroupID, int nFlockID, int nTriggerCount)
    {
        // Broadcast by LevelEnemyFlockTrigger when the hero enters it; the group, flock and
        // trigger count pass straight through.
        CreateBatchObjects(nGroupID, nFlockID, nTriggerCount);
    }

    /// <summary>
    /// 统计場景中存活人數
    /// </summary>
    private int GetAliveEnemyCount()
    {
        int nAliveNum = 0;
        foreach(var kv in m_batchMap)
        {
            nAliveNum +=m_batchMap[kv.Key].GetAliveEnemyCount();
        }
        return nAliveNum;
    }

    /// <summary>
    /// 判断整个关卡的敌人波是否都释放完了
    /// </summary>
    /// <returns></returns>
    public bool IsAllBatchOver()
    {
        // Once the latch is set, later calls skip the scan. An empty map also counts as over.
        if(this.m_bAllBatchOver)
        {
            return true;
        }
        foreach (var kv in m_batchMap)
        {
            // A single unfinished batch makes the result false without setting the latch, so the
            // full check repeats on the next call.
            if (m_batchMap[kv.Key].CheckOver() == false)
                return false;
        }

        Debugger.Log("All Batch Over");
        m_bAllBatchOver = true;
        return true;
    }

    /// <summary>
    /// 整理掉落，炮弹没处理打死时算入下一批
    /// </summary>
    public void GetAllEnemyItemDropIdx(Dictionary<int, int> container)
    {
        // Each batch fills the same caller-supplied container in turn.
        foreach (var kv in m_batchMap)
        {
            LevelBatch tbatch = m_batchMap[kv.Key];
            tbatch.GetAllEnemyItemDropIdx(container);
        }
    }

    /// <summary>
    /// 得到指定groupid的batch，没找到返回null
    /// </summary>
    /// <param name="groupID"></param>
    /// <returns></returns>
    public LevelBatch GetLevelBatchByGroupID(int groupID)
    {
        LevelBatch batch = null;

        if (m_batchMap.ContainsKey(groupID))
            batch = m_batchMap[groupID];

        return batch;
    }

    public List<Agent> GetSameBatchEnemysByEnemy(Agent monser)
    {
        List<Agent> enemys = null;
        // Searches batches in dictionary enumeration order and uses the first that contains the
        // agent; returns null when none does.
        foreach (var kv in m_batchMap)
        {
            LevelBatch tbatch = kv.Value;
            if (tbatch.ContainEnemy(monser))
            {
                enemys = tbatch.GetSameBatchEnemysByEnemy(monser);
                break;
            }
        }
        return enemys;
    }


    /// <summary>
    ///  得到指定敌人的batch，没找到返回null
    /// </summary>
    /// <param name="monser"></param>
    /// <returns></returns>
    public LevelBatch GetLevelBatchByEnemy(Agent monser)
    {
        LevelBatch batch = null;
        // Same search as GetSameBatchEnemysByEnemy, but returns the batch itself.
        foreach (var kv in m_batchMap)
        {
            LevelBatch tbatch = kv.Value;
            if (tbatch.ContainEnemy(monser))
            {
                batch = tbatch;
                break;
            }
        }
        return batch;
    }

    /// <summary>
    /// 设计-配excel表设定预生成组相关的信息（怪物数量、初始坐标点、选取的技能，提示面板触发点，是否等上波怪全死-将被废掉的功能）
    /// 程序创建指定的一波怪物，供触发点调用 以触发点的pointID作为一个波出现的时机，Excel根据一波pointID 作为其生成时机。
    /// (原来的策划建议废掉-如果xml里有就都生成)
    /// </summary>
    /// <param name="nFlockID"></param>
    public void CreateBatchObjects(int nGroupID, int nFlockID, int nTriggerCount, bool checkAllowMax = true)
    {
        // Unknown group numbers are logged and ignored, so a trigger whose group is absent from
        // the level data spawns nothing.
        if (!m_batchMap.ContainsKey(nGroupID))
        {
            Debugger.LogWarning("group id not exsit:" + nGroupID);
            return;
        }

        int alowMax = 0;
        // checkAllowMax isn't read; the batch always receives int.MaxValue as its limit.
        alowMax = int.MaxValue;

        m_batchMap[nGroupID].CreateBatchObjects(nFlockID, alowMax, nTriggerCount);
    }

    public void Debug()
    {
        foreach (var kv in m_batchMap)
        {
            LevelBatch tbatch = kv.Value;
            tbatch.Debug();
        }
    }
}
