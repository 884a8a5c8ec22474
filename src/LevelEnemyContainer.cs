/*
 * Keeps the level's enemy agents in two lists: live enemies, and dead ones waiting to be removed.
 * Initialize subscribes to the MSG_ENEMY_BORN and MSG_ENEMY_DEATH messages and starts a repeating
 * timer. A born message adds the agent to the live list. A death message moves it to the dead list
 * with its disappear delay. Each timer tick counts those delays down and hands expired agents to
 * LevelObjectMgr.DestroyEnemy. Uninitialize must run before the container is dropped, so that the
 * listeners and the timer are removed and any agents still held are uninitialized.
 */
using System.Collections.Generic;

/// <summary>
/// 敌人的对象容器：缓冲管理
/// </summary>
internal class LevelEnemyContainer
{
    public LevelEnemyContainer()
    {
    }

    /// <summary>
    /// The manager is stored before the level check, but level 0 returns early without listeners or
    /// a timer, so both lists stay empty and nothing is ever destroyed through this container.
    /// </summary>
    public void Initialize(int levelID, LevelObjectMgr levelObjectMgr)
    {
        m_levelObjectMgr = levelObjectMgr;

        //1，活动场景敌人处理
        if (levelID == 0)
            return;

        //2.注册事件
        RegisterEvent();
    }

    /// <summary>
    /// Listeners and the timer are removed first, so no born, death or tick callback can change the
    /// lists while they are cleared. Dead agents still waiting are uninitialized directly here
    /// rather than passed to DestroyEnemy.
    /// </summary>
    public void Uninitialize()
    {
        UnRegisterEvent();

        for (int i = m_listDeadGO.Count - 1; i >= 0; i--)
        {
            if (m_listDeadGO[i].obj != null)
            { //怪物在使用对象池，会有不等于空的时候
                m_listDeadGO[i].obj.UnInitialize();
            }
        }
        m_listDeadGO.Clear();

        for (int i = m_listAllAliveEnemyGO.Count - 1; i >= 0; i--)
        {
            m_listAllAliveEnemyGO[i].UnInitialize();
        }
        m_listAllAliveEnemyGO.Clear();
        m_levelObjectMgr = null;
        
    }

    /// <summary>
    /// Returns the live list itself, so callers see later additions and removals and can change the
    /// container's contents.
    /// </summary>
    public List<Agent> GetAllAliveEnemy()
    {
        return m_listAllAliveEnemyGO;
    }

    private void RegisterEvent()
    {
        Messenger.AddListener<Agent>("MSG_ENEMY_BORN", new Callback<Agent>(onMSG_ENEMY_BOTH));
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", new Callback<Agent, AgentActionDeath>(onMSG_ENEMY_DEATH));
        // The timer interval is intervalTime, the same amount onTimer_ProcessDieEnemy subtracts
        // from each delay per tick; changing one without the other would make delays run faster or
        // slower.
        enemyDieTimer = Timer.Instance.Add(intervalTime, -1, onTimer_ProcessDieEnemy);
    }

    private void UnRegisterEvent()
    {
        Messenger.RemoveListener<Agent>("MSG_ENEMY_BORN", new Callback<Agent>(onMSG_ENEMY_BOTH));
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", new Callback<Agent, AgentActionDeath>(onMSG_ENEMY_DEATH));
        if (enemyDieTimer != null)
        {
            Timer.Instance.Remove(enemyDieTimer);
            enemyDieTimer = null;
   
        }
    }

    private void onMSG_ENEMY_BOTH(Agent target)
    {
        if (target == null)
            return;

        // The Contains check keeps a single entry per agent, even if MSG_ENEMY_BORN is broadcast
        // twice for it.
        if (!m_listAllAliveEnemyGO.Contains(target))
            m_listAllAliveEnemyGO.Add(target);
    }

    private void EnemyDieProcess(Agent target, float delayTime)
    {
        m_listDeadGO.Add(new LevelDeadObject(delayTime, target));
    }

    private void onMSG_ENEMY_DEATH(Agent target, AgentActionDeath deathInfo)
    {
        if (target == null)
            return;

        // Either branch queues the agent for removal after its DisappearTime. An agent that never
        // reached the live list, for example because its born message was missed, is still cleaned
        // up.
        if (m_listAllAliveEnemyGO.Contains(target))
        {
            m_listAllAliveEnemyGO.Remove(target);
            EnemyDieProcess(target, deathInfo.DisappearTime);
        }
        else
        {
            EnemyDieProcess(target, deathInfo.DisappearTime);
        }
    }

    /// <summary>
    /// 所有敌人站立
    /// </summary>
    public void AllEnemyStand()
    {
        int nCount = m_listAllAliveEnemyGO.Count;
        for (int i = 0; i < nCount; i++)
        {
            
        }
    }

    /// <summary>
    /// 所有敌人死亡 部分敌人容器中没有，需要重新生成
    /// </summary>
    public void AllEnemyDie()
    {
        for (int i = m_listAllAliveEnemyGO.Count - 1; i >= 0; i--)
        {
            
        }
        m_listAllAliveEnemyGO.Clear();   
    }

    /// <summary>
    /// 所有敌人不可见
    /// </summary>
    public void HideAllEnemy()
    {
        int nCount = m_listAllAliveEnemyGO.Count;
        for (int i = 0; i < nCount; i++)
        {
            //如果是和英雄阵营是友好则不参与隐藏
            if (!m_listAllAliveEnemyGO[i].IsFriend(LevelSys.Instance.GetHero()))
            {
                m_listAllAliveEnemyGO[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 所有敌人可见
    /// </summary>
    public void ShowAllEnemy()
    {
        int nCount = m_listAllAliveEnemyGO.Count;
        for (int i = 0; i < nCount; i++)
        {
            //如果是和英雄阵营是友好则不参与显示
            if (!m_listAllAliveEnemyGO[i].IsFriend(LevelSys.Instance.GetHero()))
            {
                m_listAllAliveEnemyGO[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts every pending delay down by intervalTime and removes the entries that drop below
    /// zero. For example, a DisappearTime of 1.0 becomes 0.7, 0.4, 0.1, then -0.2, so it is
    /// destroyed on the fourth tick, about 1.2 seconds after death. A delay of 0 expires on the
    /// first tick.
    /// </summary>
    private void onTimer_ProcessDieEnemy()
    {
        int nCount = m_listDeadGO.Count;
        for (int i = 0; i < nCount; i++)
        {
            m_listDeadGO[i].fTime -= intervalTime;
        }

        // Walking backwards means RemoveAt only shifts entries that have already been checked.
        for (int i = nCount - 1; i >= 0; i--)
        {
            if (m_listDeadGO[i].fTime < 0.0f)
            {
                // Without a manager the entry is still dropped from the list, but the agent is not
                // destroyed.
                if (m_levelObjectMgr != null)
                {
                    //由对象池调节
                    m_levelObjectMgr.DestroyEnemy(m_listDeadGO[i].obj);
                }
                m_listDeadGO.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Pairs an agent with the time it has left before destruction. fTime is counted down in place
    /// by the timer.
    /// </summary>
    private class LevelDeadObject
    {
        public LevelDeadObject(float f, Agent o)
        {
            fTime = f;
            obj = o;
        }
        public float fTime;
        public Agent obj;
    }

    private List<Agent> m_listAllAliveEnemyGO = new List<Agent>();
    private List<LevelDeadObject> m_listDeadGO = new List<LevelDeadObject>();
    /// <summary>
    /// Seconds per timer tick, used both as the timer interval and as the amount subtracted from
    /// each pending delay.
    /// </summary>
    private const float intervalTime = 0.3f;
    private LevelObjectMgr m_levelObjectMgr;
    private object enemyDieTimer;
}
