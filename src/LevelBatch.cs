/*
 * Runs the enemy waves (flocks) of one batch group in a level. Each flock's trigger object is
 * spawned through LevelBatchDataCenter, and when CreateBatchObjects is called for the placed
 * trigger, that flock's enemies are created and tracked by flock index. The next flock, or a
 * repeat of the same one, is chosen by CalcNextBatchesTrigger. It is placed either by the polled
 * onTimer_Update (kill-percentage triggers) or by a delayed coroutine (elapsed-time triggers).
 * Enemy deaths arrive by message, shrink the tracking lists and can broadcast a per-flock over
 * message. Call Initialize, then AddBatchData for each flock, then Start; CheckOver reports when
 * no trigger remains pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelBatch
{
    /// <summary>
    /// Guards Initialize so a second call does nothing until UnInitialize, through Clear, sets it
    /// back to false.
    /// </summary>
    private bool m_bInitialized = false;
    private int m_batchGroupID = 0;    
    /// <summary>
    /// Counts how often the current flock index has been placed in a row: 0 for the first
    /// placement, plus one per repeat. Starting at -1 lets the first CalcNextBatchesTrigger
    /// comparison against Trig pass for any Trig of 0 or more.
    /// </summary>
    private int m_nTriggerCount = -1;
    //当前的批次刷怪的Index
	int mm_btch = -1;
    //待刷怪的批次
    private int m_NextBatchTriggerIndex = -1;
    //当前批次的触发器是否已经发挥作用
    private bool m_bCurTriggerHasOccur = false;
    //当前批次的敌人数量，创建后不变
    private int m_curBatchEnemyCount = 0;
    //所有批次
    private List<LevelFlock> m_flockList = new List<LevelFlock>();
    //当前存活的所有该组刷出的Enemy
    private List<Agent> m_listAliveEnemyGO = new List<Agent>();
    //批次 对应 敌人 列表
    private Dictionary<int, List<Agent>> m_listAliveEnemyDict = new Dictionary<int, List<Agent>>();
    //为其点赋值之后，第一批次才能刷怪
    private bool m_bHasStart = false;
    private bool m_bIsOver =false;

    private LevelBatchDataCenter m_LevelBatchDataCenter;

    #region properties
    /// <summary>
    /// Index into m_flockList of the flock whose trigger was placed last, stored in mm_btch. It is
    /// -1 until the first CreateNextTrigger and is also the key of that flock's list in
    /// m_listAliveEnemyDict.
    /// </summary>
    private int m_CurBatchTriggerIndex
	{  
		get{  
			return mm_btch;
		}  
		set
        {  
			mm_btch = value;
		}  
	}
    #endregion

    /// <summary>
    /// Clear empties m_flockList, so AddBatchData must come after this call. The death listener
    /// added here is removed in UnInitialize; every initialized LevelBatch hears every enemy death.
    /// </summary>
    public void Initialize(int groupID, LevelBatchDataCenter dataCenter)
    {
        if (!m_bInitialized)
        {
            Clear();
            m_bInitialized = true;
            m_bIsOver = false;
            m_batchGroupID = groupID;
            m_LevelBatchDataCenter = dataCenter;
            Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        }
    }

    /// <summary>
    /// Because Clear resets m_bInitialized, Initialize can run again after this.
    /// </summary>
    public void UnInitialize()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Clear();
    }

    public void Start()
    {
        CreateNextTrigger();
    }

    /// <summary>
    /// The group is over when no next trigger is queued and the current trigger, if any, has
    /// already fired. The result is latched in m_bIsOver, which only Initialize sets back to false.
    /// </summary>
    public bool CheckOver()
    {
        if (m_bIsOver)
        {
            return true;
        }

        if (HasNextBatchTriggerExsit() || HasCurBatchTriggerExsit())
        {
            return false;
        }

        LuaInterface.Debugger.Log("Batch Over, Group ID:" + m_batchGroupID);

        m_bIsOver = true;

        return true;
    }

    public void AddBatchData(LevelFlock flock)
    {
        m_flockList.Add(flock);
    }

    #region private functions
    /// <summary>
    /// Resets indices, flags, m_flockList and the per-flock dictionary. m_listAliveEnemyGO,
    /// m_nTriggerCount and m_bIsOver are left as they are.
    /// </summary>
    private void Clear()
    {
        m_bInitialized = false;
        m_batchGroupID = 0;
        m_CurBatchTriggerIndex = -1;
        m_NextBatchTriggerIndex = -1;
        m_curBatchEnemyCount = 0;
        m_bCurTriggerHasOccur = false;
        m_bHasStart = false;

        m_flockList.Clear();
        m_listAliveEnemyDict.Clear();
    }

    /// <summary>
    /// A target that belongs to another group is simply not found in these lists. After the target
    /// is removed from its flock list, the flock counts as finished when each agent left in it is a
    /// friend of the hero; an empty list also counts as finished. MSG_LEVEL_BATCH_OVER is then
    /// broadcast with the group ID and the flock index.
    /// </summary>
    private void onMSG_ENEMY_DEATH(Agent target, AgentActionDeath info)
    {
        if (target == null)
        {
            return;
        }
        if (m_listAliveEnemyGO.Contains(target))
        {
            m_listAliveEnemyGO.Remove(target);            
        }

        Agent hero = LevelSys.Instance.GetHero();
        foreach (KeyValuePair<int, List<Agent>> sameBatchEnemy in m_listAliveEnemyDict)
        {
            if (sameBatchEnemy.Value.Contains(target))
            {
                sameBatchEnemy.Value.Remove(target);
                bool bAllDead = true;
                for (int i = 0; i < sameBatchEnemy.Value.Count; ++i)
                {
                    if (!hero.IsFriend(sameBatchEnemy.Value[i]))
                    {
                        bAllDead = false;
                        break;
                    }
                }
                if (bAllDead)
                {
                    Messenger.Broadcast<int, int>("MSG_LEVEL_BATCH_OVER", m_batchGroupID, sameBatchEnemy.Key);
                }
            }
        }
    }

    /// <summary>
    /// nTriggerCount is checked against the count given to the placed trigger, but a mismatch is
    /// only logged and spawning still proceeds. Setting m_bCurTriggerHasOccur unblocks
    /// CreateNextTrigger and arms the kill-percentage check. m_CurBatchTriggerIndex must be 0 or
    /// more here, because it indexes m_flockList directly.
    /// </summary>
    public void CreateBatchObjects(int nFlockID, int nAllowMaxNew, int nTriggerCount)
    {
        if (nTriggerCount != m_nTriggerCount)
        {
            LuaInterface.Debugger.LogError("triger count invalide");
        }
        m_curBatchEnemyCount = CreateBatchesObjectInner(nFlockID, nAllowMaxNew);
        m_bCurTriggerHasOccur = true;

        // create next batch object ahead of time
        LevelFlock curFlock = m_flockList[m_CurBatchTriggerIndex];
        LevelFlock nextFlock = null;
        // For an ENEMY_ELAPSE_SEC flock with a follower queued, the next trigger is placed
        // birthParam + 0.01 seconds after this spawn. onTimer_Update never advances that birth
        // type.
        int nextTriggerIndex = GetNextTrigger(out nextFlock);
        if (nextTriggerIndex >= 0)
        {
            if (curFlock.Trigger.Birth == TriggerBirth.ENEMY_ELAPSE_SEC)
            {
                Client.StartMonoCoroutine(GeneralNextBatchAync(curFlock.Trigger.birthParam + 0.01f));
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine started through Client. Any false return from CreateNextTrigger ends the
    /// group by setting m_bIsOver, including a refusal because a newer placed trigger has not fired
    /// yet.
    /// </summary>
    private System.Collections.IEnumerator GeneralNextBatchAync(float CheckInterval)
    {
        yield return new WaitForSeconds(CheckInterval);
        if (!m_bIsOver)
        {
            if (!CreateNextTrigger())
            {
                m_bIsOver = true;
            }
        }
    }

    /*
     * 创建这一批的怪
     */
    private int CreateBatchesObjectInner(int nBatchIndex, int allowMaxEnemy)
    {
        // Creates at most allowMaxEnemy agents from the flock, in list order; a cap of zero or
        // less creates none. Only BIRTH_BY_AGENT_STATE entries spawn, and a null from CreateEnemy
        // uses up no allowance. With 5 entries, a cap of 3 and the second entry failing, the
        // first, third and fourth entries are created and 3 is returned.
        if (allowMaxEnemy == 0)
        {
            return 0;
        }

        LevelFlock flock = GetFlock(nBatchIndex);

        if (flock == null)
        {
            LuaInterface.Debugger.LogError("Invalid BatchIndex = " + nBatchIndex);
            return 0;
        }

        Agent hAgent = null;
        int nCreatedNum = 0;
        LevelEnemy levelEnemy = null;
        for (int i = 0; i < flock.EnemyCount && allowMaxEnemy > 0; ++i)
        {
            levelEnemy = flock.Enemy[i];

            if (levelEnemy.BirthType == (int)LevelEnemyBirthType.BIRTH_BY_AGENT_STATE)
            {
                hAgent = m_LevelBatchDataCenter.CreateEnemy(levelEnemy.RoleID, levelEnemy.normalAttr.Position,
                                                    levelEnemy.normalAttr.Rotate, levelEnemy.normalAttr.Scale, null);
                if (hAgent != null)
                {
                    // Each agent is tracked twice: in the group-wide list and in the list for its
                    // flock index, which GetCurFlockEnemyCount and the death handler read.
                    m_listAliveEnemyGO.Add(hAgent);
                    if (m_listAliveEnemyDict.ContainsKey(nBatchIndex))
                    {
                        m_listAliveEnemyDict[nBatchIndex].Add(hAgent);
                    }
                    else
                    {
                        m_listAliveEnemyDict.Add(nBatchIndex, new List<Agent>());
                        m_listAliveEnemyDict[nBatchIndex].Add(hAgent);
                    }
                    hAgent.BlackBoard.PatrolPoint = levelEnemy.patrolPoints;
                    hAgent.BlackBoard.PatrolRadius = levelEnemy.patrolRadius;
                    nCreatedNum++;
                    allowMaxEnemy--;
                }
            }
            else
            {
               LuaInterface.Debugger.LogWarning("Invalid Param!!!!!!!!!!! -- " + levelEnemy.BirthType);
            }
        }

        return nCreatedNum;
    }

    /// <summary>
    /// Refuses while a placed trigger has not yet fired, unless forceCreate is set. A repeat of the
    /// same flock index increments m_nTriggerCount, and a new index resets it to 0. Example: flock
    /// 0 in this group with Trig 2 is placed with counts 0, 1 and 2; after the third placement,
    /// CalcNextBatchesTrigger moves to the flock named by its Trigger.enemyIndex.
    /// </summary>
    public bool CreateNextTrigger(bool forceCreate = false)
    {
        if (HasCurBatchTriggerExsit() && !forceCreate)
        {
            return false;
        }
        LevelFlock nextFlock = null;
        int nextTriggerIndex = GetNextTrigger(out nextFlock);
        if (nextTriggerIndex == -1)
        {
            return false;
        }
        if (m_CurBatchTriggerIndex != nextTriggerIndex)
        {
            m_nTriggerCount = 0;
        }
        else
        {
            m_nTriggerCount += 1;
        }
        m_CurBatchTriggerIndex = nextTriggerIndex;
        m_LevelBatchDataCenter.CreateBatchTriggerObject(nextFlock.Trigger, m_CurBatchTriggerIndex, m_batchGroupID, m_nTriggerCount);
        m_bCurTriggerHasOccur = false;
        m_bHasStart = true;
        // After the broadcast, the following index is computed right away from the updated index
        // and count. GetNextTrigger and CheckOver can then tell whether anything remains before
        // this trigger fires.
        Messenger.Broadcast<int, int, NormalAttr>("MSG_LEVEL_CREATE_NEXT_TRIGGER", m_batchGroupID, m_CurBatchTriggerIndex, nextFlock.Trigger.normalAttr);

        // cal next trigger index
        m_NextBatchTriggerIndex = CalcNextBatchesTrigger(out nextFlock);
        return true;
    }

    /*
     * 获取下一个触发器，除了第一次时调用这个CalcNextBatchesTrigger，其余时候应该通过此接口获取下一个触发器索引
     */
    private int GetNextTrigger(out LevelFlock levelFock)
    {
        // Before Start the index is calculated fresh. Afterwards only the value precomputed by
        // CreateNextTrigger is used, and -1 means nothing is left.
        levelFock = null;
        if (!m_bHasStart)
        {
            return CalcNextBatchesTrigger(out levelFock);
        }

        if (HasNextBatchTriggerExsit())
        {
            levelFock = GetFlock(m_NextBatchTriggerIndex);
            return m_NextBatchTriggerIndex;
        }

        return -1;
    }

    /*
     * 计算下一批次的触发KEY
     * 面对需要多次刷怪 被同组刷怪触发 还是被下组刷怪触发按顺序
     */
    private int CalcNextBatchesTrigger(out LevelFlock levelFock)
    {
        // Starts at the current index, or 0 before the first placement. The same flock repeats
        // while it belongs to this group and m_nTriggerCount is below its Trig. Otherwise
        // Trigger.enemyIndex gives the next flock index, accepted only if that flock exists and is
        // in this group. A -1 result may still leave levelFock non-null.
        int nextIdx = m_CurBatchTriggerIndex;
        if (nextIdx < 0)
        {
            nextIdx = 0;
        }

        levelFock = GetFlock(nextIdx);

        if (levelFock == null)
        {
            return -1;
        }

        //同组是否还有刷怪计划
        if (levelFock.Trigger.groupNo == m_batchGroupID
            && m_nTriggerCount < levelFock.Trigger.Trig)
        {
            return nextIdx;
        }
        else
        {
            nextIdx = levelFock.Trigger.enemyIndex;
            levelFock = GetFlock(nextIdx);
            if (levelFock != null && levelFock.Trigger.groupNo == m_batchGroupID)
            {
                return nextIdx;
            }

            return -1;
        }
    }

    /*
     * 外部调用，定时检查下一批次是否该触发了
     */
    public void onTimer_Update()
    {
        // Advances only when a follower index exists and the current trigger's condition holds.
        // Only ENEMY_DIE_LEFT can satisfy it, because IsTriggerHappened returns false for every
        // other birth type.
        if (!m_bInitialized)
        {
            return;
        }

        LevelFlock curFlock = GetFlock(m_CurBatchTriggerIndex);
        if (curFlock == null)
        {
            return;
        }
        LevelFlock nextFlock = null;
        int nextTriggerIndex = GetNextTrigger(out nextFlock);
        if (nextTriggerIndex >= 0 && IsTriggerHappened(ref curFlock.Trigger))
        {  
            CreateNextTrigger();
        }
    }

    private bool IsTriggerHappened(ref LevelTrigger trigger)
    {
        // ENEMY_ELAPSE_SEC is advanced by the coroutine started in CreateBatchObjects, not here.
        switch(trigger.Birth)
        {
        case TriggerBirth.ENEMY_DIE_LEFT:
            return IsTriggerHappened_die_percent(trigger.birthParam);
        case TriggerBirth.ENEMY_CONTINUE_RELIVE:
            return false;
        case TriggerBirth.ENEMY_ELAPSE_SEC:
            return false;
        case TriggerBirth.CONTROL_BY_SCRIPTS:
            return false;
        default:
            LuaInterface.Debugger.LogError("invalid param");
            return false;
        }
    }

    private bool IsTriggerHappened_die_percent(float percent)
    {
        // False until the current flock has been spawned. The ratio is alive agents in the current
        // flock's list over the count spawned for it: with 10 spawned and percent 0.3, this fires
        // once 3 or fewer remain. A spawn count of 0 gives a ratio of 0, which fires at once for
        // any percent of 0 or more other than 1.0.
        if (!m_bCurTriggerHasOccur)
        {
            return false;
        }
        float fPercent = m_curBatchEnemyCount > 0 ? (float)GetCurFlockEnemyCount() / (float)m_curBatchEnemyCount : 0f;
        // Without this branch, a percent of 1.0 would pass as soon as the ratio is at most 1,
        // which holds right after a full spawn. Here it waits until the flock list is empty.
        if (percent == 1.0f)
        {
            if (GetCurFlockEnemyCount() == 0)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (fPercent <= percent)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Bounds-checked lookup: any index outside m_flockList, including -1, gives null.
    /// </summary>
    private LevelFlock GetFlock(int nIndex)
    {
        if (nIndex >= 0 && nIndex < m_flockList.Count)
        {
            return m_flockList[nIndex];
        }
        return null;
    }

    private bool HasNextBatchTriggerExsit()
    {
        // Before Start the first trigger still counts as pending, so CheckOver cannot report over
        // early.
        if (!m_bHasStart)
        {
            return true;
        }
        return (m_NextBatchTriggerIndex >= 0) ? true : false;
    }

    private bool HasCurBatchTriggerExsit()
    {
        // True only while a trigger is placed and CreateBatchObjects has not yet run for it.
        if (m_CurBatchTriggerIndex >= 0 && m_bCurTriggerHasOccur == false)
        {
            return true;
        }
        return false;
    }

    private bool IsExistAliveEnemyGo()
    {
        return GetAliveEnemyCount() > 0;
    }

    public int GetCurFlockEnemyCount()
    {
        // Size of the current flock index's list, which can include friendly agents still in it; 0
        // when that index has no list.
        int count = 0;
        int num = 0;
        if (m_listAliveEnemyDict.ContainsKey(m_CurBatchTriggerIndex))
        {
            num = m_listAliveEnemyDict[m_CurBatchTriggerIndex].Count;
        }

        return num - count;
    }

    public int GetAliveEnemyCount()
    {
        int count = 0;
        return m_listAliveEnemyGO.Count - count;
    }

    /// <summary>
    /// Toggles the GameObject of every tracked agent in that flock; an unknown index does nothing.
    /// </summary>
    public void SetEnemysVisibleByBatchIdx(int idx, bool value)
    {
        if (m_listAliveEnemyDict.ContainsKey(idx))
        {
            List<Agent> lstEnemy = m_listAliveEnemyDict[idx];
            for (int i = 0; i < lstEnemy.Count; ++i)
            {
                lstEnemy[i].gameObject.SetActive(value);
            }
        }
    }

    public void SetEnemysBuffByBatchIdx(int idx, UInt32 buffID)
    {
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter the tracking; null for
    /// an unknown index.
    /// </summary>
    public List<Agent> GetEnemysByBatchIdx(int idx)
    {
        List<Agent> lstEnemy = null;
        if (m_listAliveEnemyDict.ContainsKey(idx))
        {
            lstEnemy = m_listAliveEnemyDict[idx];
        }
        return lstEnemy;
    }
    
    /// <summary>
    /// Scans every flock list without stopping, so the last list found to contain the agent is
    /// returned; null if none does.
    /// </summary>
    public List<Agent> GetSameBatchEnemysByEnemy(Agent monser)
    {
        List<Agent> lstEnemy = null;

        foreach (KeyValuePair<int, List<Agent>> item in m_listAliveEnemyDict)
        {
            if (item.Value.Contains(monser))
            {
                lstEnemy = item.Value;
            }
        }

        return lstEnemy;
    }

    public bool ContainEnemy(Agent enemy)
    {
        bool res = false;

        for (int i = 0; i < m_listAliveEnemyGO.Count; ++i)
        {
            if (m_listAliveEnemyGO[i] == enemy)
            {
                res = true;
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// Adds a drop key for every flock with Trig of 1000 or less, every placement count from 0 to
    /// Trig inclusive and every enemy slot, each mapped to that slot's role ID. The Trig + 1 counts
    /// match the placements CreateNextTrigger makes, and existing keys are overwritten.
    /// </summary>
    public void GetAllEnemyItemDropIdx(Dictionary<int, int> allEnemyItemDropIdx)
    {
        LevelFlock flock = null;
        int nIdx = 0;
        int roleID = 0;

        for (int trigerIndex = 0; trigerIndex < m_flockList.Count; ++trigerIndex)
        {
            flock = m_flockList[trigerIndex];

            if (flock.Trigger.Trig > 1000)
            {
                continue;
            }

            for (int i = 0; i <= flock.Trigger.Trig; ++i)
            {
                for (int j = 0; j < flock.EnemyCount; ++j)
                {
                    roleID = flock.Enemy[j].RoleID;
                    nIdx = GeneralItemDropIdx(trigerIndex, i, j);
                    if (nIdx >= 0)
                    {
                        allEnemyItemDropIdx[nIdx] = roleID;
                    }
                }
            }
        }
    }

    public LevelFlock GetFlockByEnemy(Agent monser)
    {
        LevelFlock flock = null;

        foreach (KeyValuePair<int, List<Agent>> item in m_listAliveEnemyDict)
        {
            if (item.Value.Contains(monser))
            {
                flock = GetFlock(item.Key);
                break;
            }
        }

        return flock;
    }

    //获取敌人掉落编号，不考虑trigerIndex经外部保证不超出上限
    private int GeneralItemDropIdx(int flockIndex, int triggerIndex, int enemyIndex)
    {
        if (triggerIndex > 1000 || triggerIndex < 0)
        {
            return -1;
        }

        // Decimal packing: group 2, flock 3, placement 1, enemy 4 gives 2000000 + 30000 + 100 + 4
        // = 2030104.
        return m_batchGroupID * 1000000 + flockIndex * 10000 + triggerIndex * 100 + enemyIndex;
    }
    #endregion

    /// <summary>
    /// Writes the alive total, the last spawn count, the current flock index and the names of
    /// non-null tracked agents into one log line.
    /// </summary>
    public void Debug()
    {
        int count = m_listAliveEnemyGO.Count;
        string str = string.Format("enemy live num:{0},cur:{1},batchIndex:{2} ", count, m_curBatchEnemyCount,m_CurBatchTriggerIndex);
        if (count > 0)
        {
            for (int i = 0; i < m_listAliveEnemyGO.Count;++i)
            {
                if (m_listAliveEnemyGO[i] != null)
                {
                    str = str + "enemy name:" + m_listAliveEnemyGO[i].gameObject.name;
                }
            }
            str = str + "  ";
        }
       
        LuaInterface.Debugger.Log(str);
    }
}
