/*
 * Central controller of a running level, reached through the static Instance set by its
 * constructor. Enter clears leftover players and actors. StartLevel then reads the LevelAttr row
 * from SQLite, initializes the object manager, enemy container, data center and batch manager in
 * dependency order, spawns the hero and camera, builds the play mode and registers message
 * handlers. Exit tears this down through ClearLevel in roughly reverse order and stops the guide.
 * In between, Update forwards each tick to the play mode, and the remaining members expose the
 * hero, enemies and managers to other systems.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LuaInterface;

// 怪物敌人的控制

public class LevelSys : IUpdateable
{
    /// <summary>
    /// Reset to false by ClearLevel.
    /// </summary>
    public bool isCutScene;
    /// <summary>
    /// Assigned on every constructor call, so the most recently constructed LevelSys wins; Dispose
    /// sets it back to null.
    /// </summary>
    public static LevelSys Instance;
    public LevelSys()
    {
        Instance = this;
    }

    static LevelSys()
    {
    }

    public void Dispose()
    {
        Instance = null;
    }

    public ModeBase GetPlayMode()
    {
        return m_playMode;
    }

    int     m_levelID = 0;
    Dictionary<int, int> m_allEnemyItemDropIdx = null;
    LevelAttr m_levelConfig;

    /// <summary>
    /// Set from outside through SetEnemysTarget and cleared by StartLevel; when it is non-null it
    /// also takes precedence in GetCurOwner.
    /// </summary>
    Agent m_mosntersTarget = null;     //怪物的目标 外部设定改变目标
    Agent m_curOwner = null;           // 专门给其它人使用的（CG中） 非场景中的当前角色
    /// <summary>
    /// Only stored and read back through SetActive and IsActive. Enter sets it true before
    /// StartLevel, and Exit sets it false before ClearLevel.
    /// </summary>
    bool m_isActive = false;                //标志是否能响应控制


    /// <summary>
    /// Captures the LevelObjectMgr.Instance reference when this LevelSys is constructed; a later
    /// reassignment of that Instance isn't seen here.
    /// </summary>
    LevelObjectMgr m_ActorObjectMgr = LevelObjectMgr.Instance;
    LevelBatchMgr       m_LevelBatchMgr = new LevelBatchMgr();
    LevelBatchDataCenter m_LevelBatchDataCenter = new LevelBatchDataCenter();
    LevelEnemyContainer m_LevelEnemyDieProcess = new LevelEnemyContainer();
    LevelHero m_LevelHero = new LevelHero();                //主人翁
    List<LevelHero> m_listOtherPlayer = new List<LevelHero>();  // 分离的角色 其他玩家
    /// <summary>
    /// Enter puts m_LevelHero into this list after clearing it, so RemoveAllPlayer also
    /// uninitializes the hero.
    /// </summary>
    List<LevelHero> m_listAllPlayer = new List<LevelHero>();   // 所有的角色 为了将来玩家间战斗
    LevelSwitchMgr  m_levelSwitchMgr;
    ModeBase m_playMode;

    #region public 

    /// <summary>
    /// Returns the previous target so a caller can restore it later; passing null clears the
    /// override.
    /// </summary>
    public Agent SetEnemysTarget(Agent actor)
    {
        Agent lastAgent = m_mosntersTarget;
        m_mosntersTarget = actor;
        return lastAgent;
    }

    public Agent GetEnemysTarget()
    {
        return m_mosntersTarget;
    }

    /// <summary>
    /// 设置玩家初始化出生点
    /// </summary>
    public void SetPlayerBornPos(Vector3 p, Vector3 r)
    {
        m_LevelHero.SetPlayerBornPos(p, r);
    }

    /// <summary>
    /// 以指定ID创建怪物
    /// </summary>
    /// <param name="nEnemyID"></param>
    /// <returns></returns>
    public Agent CreateEnemy(int nEnemyID, Vector3 position)
    {
        Agent remoteAgent = m_ActorObjectMgr.CreateMontserObject(nEnemyID, position, Vector3.forward, Vector3.one);

        // 将生成exp丢到enemy下，以统一objects进行删除(enemy在被杀死时会进行删除，此处不用考虑出现move exp的情况)
        GameObject enemyRoot = Instance.m_LevelBatchDataCenter.GetEnemyRoot();
        if (enemyRoot != null)
        {
            remoteAgent.Transform.parent = enemyRoot.transform;
        }

        return remoteAgent;
    }
    /// <summary>
    /// Same as the id overload, but builds the monster from a RoleAttr row.
    /// </summary>
    public Agent CreateEnemy(RoleAttr attr, Vector3 position)
    {
        Agent remoteAgent = m_ActorObjectMgr.CreateMonsterObject(attr, position, Vector3.forward, Vector3.one);

        // 将生成exp丢到enemy下，以统一objects进行删除(enemy在被杀死时会进行删除，此处不用考虑出现move exp的情况)
        GameObject enemyRoot = Instance.m_LevelBatchDataCenter.GetEnemyRoot();
        if (enemyRoot != null)
        {
            remoteAgent.Transform.parent = enemyRoot.transform;
        }

        return remoteAgent;
    }

    /// <summary>
    /// 安装关卡场景
    /// </summary>
    public void InstallScene(int levelID)
    {
        LevelAttr levelAttr;

        levelAttr = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(levelID);
        if (levelAttr == null)
        {
            return;
        }
        m_levelID = levelID;
        string levelDataPath = "LocalConfig/SubLevelData/" + levelAttr.levelDataName;

        DataEdit dataEdit = new DataEdit(0);
        LevelDataInfo dataInfo = dataEdit.Load<LevelDataInfo>(levelDataPath);
        if (dataInfo == null)
        {
            return;
        }
    }

    /// <summary>
    /// 进入关卡场景
    /// </summary>
    public void GotoScene(int levelID)
    {
        // locate the subLevel data file
        LevelAttr levelAttr;

        levelAttr = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(levelID);
        // An unknown level id returns before m_levelID changes. A missing level data file returns
        // after m_levelID has changed, without loading a scene.
        if (levelAttr == null)
        {
            return;
        }
        m_levelID = levelID;
        // Level data lives under LocalConfig/SubLevelData and is named by the levelDataName
        // column.
        string levelDataPath = "LocalConfig/SubLevelData/" + levelAttr.levelDataName;

        DataEdit dataEdit = new DataEdit(0);
        LevelDataInfo dataInfo = dataEdit.Load<LevelDataInfo>(levelDataPath);
        if(dataInfo == null)
        {
            return;
        }

        string sceneName = dataInfo.SceneName;  // LocalConfig/scene/level_1.unity3d
        SceneMgr.Instance.LoadLevel(sceneName);
    }

    /// <summary>
    /// 开始关卡 从进入关卡到满足结束条件
    /// </summary>
    public void Enter()
    {
        // 每次进入都先清除残留的玩家
        RemoveAllOtherPlayer();
        // m_LevelHero is re-added after clearing, so after Enter the list holds exactly the local
        // hero.
        RemoveAllPlayer();
        m_listAllPlayer.Add(m_LevelHero);

        LevelActorMgr.Instance.RemoveAllActor();
        
        LuaInterface.Debugger.Log("LevelSys:Enter");
        SetActive(true);
        // Reuses m_levelID as last set by GotoScene, InstallScene or a previous level. At its
        // initial 0, StartLevel only logs invalid level_id.
        StartLevel(m_levelID);
    }

    public void Exit()
    {
        SetActive(false);

        Debugger.Log("LevelSys:Exit");
        ClearLevel();
        ClearGuide();
    }

    // 获取本关卡的敌人隐藏掉落  获取本关卡的，需要知道引导的场景需要进行掉落的设置表
    public Dictionary<int, int> GetAllEnemyItemDropIdx()
    {
        // Built on the first request of each level from both the data center and the batch
        // manager. StartLevel and ClearLevel reset it to null so the next level rebuilds it.
        if (this.m_allEnemyItemDropIdx == null)
        {
            m_allEnemyItemDropIdx = new Dictionary<int, int>();

            m_LevelBatchDataCenter.GetAllEnemyItemDropIdx(this.m_allEnemyItemDropIdx);
            m_LevelBatchMgr.GetAllEnemyItemDropIdx(this.m_allEnemyItemDropIdx);
        }

        return this.m_allEnemyItemDropIdx;
    }

    /// <summary>
    /// c#关卡敌人波释放管理者是否全部创建结束
    /// </summary>
    /// <returns></returns>
    public bool IsAllBatchOver()
    {
        return m_LevelBatchMgr != null && m_LevelBatchMgr.IsAllBatchOver();
    }


    public void Realive()
    {
        m_LevelHero.Realive();
    }

    /// <summary>
    /// Removes this class's message handlers and the batch manager's listener and batches;
    /// ClearLevel repeats both calls on Exit.
    /// </summary>
    public void ReadyOver()
    {
        UnRegisterEvent();
        m_LevelBatchMgr.Uninitialize();
    }

    // 让剩余怪物都被杀死
    public void AllEnemyDie()
    {
        m_LevelEnemyDieProcess.AllEnemyDie();
    }

    // 让剩余怪物都站立无攻击，免得玩家被偷袭
    public void AllEnemyStand()
    {
        m_LevelEnemyDieProcess.AllEnemyStand();
    }

    // 移除其他玩家
    public void RemoveAllOtherPlayer()
    {
        // Walks backwards and skips null entries, then clears the list in one step.
        for (int ii = m_listOtherPlayer.Count - 1; ii >= 0; --ii)
        {
            if (m_listOtherPlayer[ii] != null)
            {
                m_listOtherPlayer[ii].Uninitialize();
            }
        }

        m_listOtherPlayer.Clear();
    }

    public void RemoveAllPlayer()
    {
        for (int ii = m_listAllPlayer.Count - 1; ii >= 0; --ii)
        {
            if (m_listAllPlayer[ii] != null)
            {
                m_listAllPlayer[ii].Uninitialize();
            }
        }

        m_listAllPlayer.Clear();
    }

    public Agent GetHero()
    {
        return m_LevelHero.GetHero();
    }

    public bool IsAllEnemyDied()
    {
        List<Agent> enemys = GetAllAliveEnemy();
        // Enemies friendly to the hero don't count, so an empty list, or one holding only friendly
        // agents, returns true.
        for (int i = 0; i < enemys.Count; ++i)
        {
            if (!enemys[i].IsFriend(GetHero()))
            {
                return false;
            }
        }
        return true;
    }

    public List<Agent> GetAllAliveEnemy()
    {
        return m_LevelEnemyDieProcess.GetAllAliveEnemy();
    }

    public void HideAllAliveEnemy()
    {
        m_LevelEnemyDieProcess.HideAllEnemy();
    }

    public void ShowAllAliveEnemy()
    {
        m_LevelEnemyDieProcess.ShowAllEnemy();
    }

    // 获外部提供查询接口
    public Agent FindAliveActor(ulong id)
    {
        return LevelActorMgr.Instance.GetActor(id);
    }

    // 得到当前关卡ID
    public int GetCurLevelID()
    {
        return m_levelID;
    }

    // 得到当前关卡属性
    public LevelAttr GetCurLevelAttr()
    {
        return m_levelConfig;
    }
    /// <summary>
    /// Requires m_levelConfig, which StartLevel sets; the int column is cast straight to LevelType.
    /// </summary>
    public LevelType GetLevelType()
    {
        return (LevelType)GetCurLevelAttr().levelType;
    }

    // 外部可能会需要batchmgr 做一些事情 
    public LevelBatchMgr GetLevelBatchMgr()
    {
        return m_LevelBatchMgr;
    }

    public LevelBatchDataCenter GetLevelBatchDataCenter()
    {
        return m_LevelBatchDataCenter;
    }

    public List<LevelHero> GetAllPlayers()
    {
        return m_listAllPlayer;
    }

    public void CheckSkillKilled(int num)
    {
        return;
    }

    #endregion

    void StartLevel(int levelID)
    {
        m_levelID = levelID;

        m_allEnemyItemDropIdx = null;
        m_mosntersTarget = null;


        // A zero id is only logged; loading continues with a Query for id 0.
        if (m_levelID == 0)
        {
            Debugger.Log("invalid level_id");
        }

        m_levelConfig = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(m_levelID);

        m_levelSwitchMgr = new LevelSwitchMgr();
        m_ActorObjectMgr.Initialize();
        // Order matters here. The data center needs the object manager and the switch manager, and
        // the batch manager then reads flock data from the initialized data center.
        m_LevelEnemyDieProcess.Initialize(m_levelID, m_ActorObjectMgr);
        m_LevelBatchDataCenter.Initialize(m_levelID, m_levelConfig, m_ActorObjectMgr, m_levelSwitchMgr);
        m_LevelBatchMgr.Initialize(m_LevelBatchDataCenter, m_levelConfig);

        GameObject go = UnGfx.Load("Prefabs/Camera/cameraplayer") as GameObject;
        GameObject cameraPlayer = (GameObject)UnityEngine.Object.Instantiate(go);
        cameraPlayer.name = "CameraPlayer";
        cameraPlayer.transform.localPosition = Vector3.zero;
        cameraPlayer.transform.localScale = Vector3.one;

        // The hero is initialized from the already-initialized data center before being added to
        // LevelActorMgr.
        m_LevelHero.Initialize(m_LevelBatchDataCenter,1,true);
        LevelActorMgr.Instance.AddActor(m_LevelHero.GetHero(), 0);

        m_LevelBatchDataCenter.CreateLevelObjects();

        // levelType serves both as eLevelPlayMode here and as LevelType in GetLevelType. A null
        // mode is allowed and just makes Update do nothing.
        m_playMode = PlayModeFactory.Ins.CreatePlayMode((eLevelPlayMode)m_levelConfig.levelType);
        if(m_playMode != null)
            m_playMode.Initialize();

        // Stops whatever SoundMgr is playing before the level begins.
        OnStopBgMusic();
        OnBeginBgMusic();
        RegisterEvent();

        StartGuide();
    }

    void ClearLevel()
    {
        // Volume is restored to 1.0 so that a level which changed it doesn't carry the change into
        // the next one.
        SoundMgr.Instance.Stop();
        SoundMgr.Instance.SetVolume(1.0f);
        UnRegisterEvent();
        isCutScene = false;

        if (m_playMode != null)
        {
            m_playMode.UnInitialize();
            m_playMode = null;
        }

        if (UICamera.mainCamera != null)
        {
            // Resets the UI camera's clear flags to a solid color when a UI camera exists.
            UICamera.mainCamera.clearFlags = CameraClearFlags.Color;
        }

        m_LevelHero.Uninitialize();
        m_LevelEnemyDieProcess.Uninitialize();
        m_LevelBatchDataCenter.Uninitialize();
        m_LevelBatchMgr.Uninitialize();
        m_ActorObjectMgr.Uninitialize();

        // 去掉引用防止actor死后无法释放
        RemoveAllPlayer();
        RemoveAllOtherPlayer();
        LevelActorMgr.Instance.RemoveAllActor();

        GunMgr.Instance.UnInitEquipGun();   //清理

        // 换装
        m_levelSwitchMgr.Dispose();

        m_allEnemyItemDropIdx = null;
    }

    public void Update()
    {
        // Called on each update by whatever drives IUpdateable; between levels m_playMode is null
        // and nothing runs.
        if (m_playMode != null)
        {
            m_playMode.UpdateComponents();
        }
    }

    void RegisterEvent()
    {
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.AddListener("MSG_BATTLEUI_INITED", OnBattleUIInit);

        Messenger.AddListener("MSG_CUTSCENE_BEGIN", OnStopBgMusic);
        Messenger.AddListener("MSG_CUTSCENE_END", OnBeginBgMusic);

        Messenger.AddListener<bool>("MSG_BATTLE_MUSIC_CONTROL", ControlBgMusic);

        Messenger.AddListener<LevelType,int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);

        
        // WeaponPushMgr is started here and exited in UnRegisterEvent, which ties its lifetime to
        // the registered handlers.
        WeaponPushMgr.Instance.init(m_levelID);
    }

    void UnRegisterEvent()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", OnBattleUIInit);

        Messenger.RemoveListener("MSG_CUTSCENE_BEGIN", OnStopBgMusic);
        Messenger.RemoveListener("MSG_CUTSCENE_END", OnBeginBgMusic);

        Messenger.RemoveListener<bool>("MSG_BATTLE_MUSIC_CONTROL", ControlBgMusic);

        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);

        
        WeaponPushMgr.Instance.Exit();
    }


    /// <summary>
    /// Victory only clears batches: the batch timer stops and the batches are uninitialized, while
    /// the batch manager's trigger listener stays until Uninitialize.
    /// </summary>
    void onMSG_BATTLE_VICTORY(LevelType type, int curLevelID)
    {
        // 清理掉所有的敌人
        m_LevelBatchMgr.ClearBatch();
    }

    void ControlBgMusic(bool isOn)
    {
        if (isOn)
        {
            OnBeginBgMusic();
        }
        else
        {
            OnStopBgMusic();
        }
    }

    void OnStopBgMusic()
    {
        SoundMgr.Instance.Stop();
    }

    void OnBeginBgMusic()
    {
        if (GetLevelType() == LevelType.Level_Normal_Type)
        {
            // 暂无
        }
    }

    void OnPlayerRelive(Agent player)
    {
    }

    // 玩家角色被杀死会触发的行为
    void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath info)
    {
        
    }

    /// <summary>
    /// Returns the seconds from the 1970-01-01 epoch, converted to local time, up to time; for
    /// example, one hour after that local midnight gives 3600.
    /// </summary>
    double ConvertDateTime2Int(System.DateTime time)
    {
        double intResult = 0;
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        intResult = (time - startTime).TotalSeconds;

        return intResult;
    }

    // 有技能释放时的怪物的被动反应。
    public void OnReceiveSkill()
    {
    }

    public void ReceiveHitSkill()
    {
    }

    public void Debug()
    {
        if(m_LevelBatchMgr != null)
        {
            m_LevelBatchMgr.Debug();
        }
    }

    public void SetActive(bool value)
    {
        m_isActive = value;
    }

    public bool IsActive()
    {
        return m_isActive;
    }
    /// <summary>
    /// Priority order is the enemy target override, then m_curOwner, then the hero when neither is
    /// set.
    /// </summary>
    public Agent GetCurOwner()
    {
        // m_mosntersTarget是否
        if (GetEnemysTarget() != null)
        {
            return GetEnemysTarget();
        }

        // 可用来配置动画展示的人
        if (this.m_curOwner == null)
        {
            return GetHero();
        }

        return this.m_curOwner;
    }

    public void SetCurOwner(Agent owner)
    {
        this.m_curOwner = owner;
    }

    /// <summary>
    /// m_levelSwitchMgr is created in StartLevel, so this handler relies on MSG_BATTLEUI_INITED
    /// arriving after StartLevel, which is when the handler is registered.
    /// </summary>
    public void OnBattleUIInit()
    {
        m_levelSwitchMgr.Initilize();
    }

    public void ClearGuide()
    {
        GuideMgr.Instance.Exit();
    }

    public void StartGuide()
    {
        // The guide runs only when account row 1 has guide set to 1 and the level names a non-zero
        // guideIndex. The guide key is guide_ plus the level id, for example guide_12.
        AccountInfo info = SqliteMgr.Instance.GetTable<AccountInfo>(AccountInfo.tableName).Query(1);

        if (info.guide == 1 && m_levelConfig.guideIndex != 0)
        {
			GuideMgr.Instance.start(m_levelConfig.guideIndex, "guide_" + m_levelID);
        }
    }

    // 通过node查找需要的怪物对象（技能打击怪物）
    public Agent FindHitAgent(Transform node)
    {
        List<Agent> agents = GetAllAliveEnemy();
        // Walks from the hit node up through its parents and returns the first alive enemy whose
        // root transform matches. For example, a hit on a child bone resolves to the agent that
        // owns that hierarchy. Returns null when no ancestor matches.
        while (node != null)
        {
            for (int i = 0; i < agents.Count; ++i)
            {
                if (agents[i].Transform == node)
                {
                    return agents[i];
                }
            }

            node = node.parent;
        }

        return null;
    }

    // 是否对战
    public bool IsPVP()
    {
        return GetLevelType() == LevelType.Level_PVP_Type;
    }
} // class
