/*
 * Builds and tears down the level's scene objects from a LevelDataInfo loaded through DataEdit,
 * and acts as the spawning back end for LevelBatch. Initialize creates a top root with child roots
 * for flock objects, scene actors and switches. CreateLevelObjects then fills them with blocks,
 * switches and scene enemies, preloads enemies and starts the batch manager. LevelBatch uses
 * CreateEnemy and CreateBatchTriggerObject for wave enemies and their triggers. CreatePlayer
 * equips the player from the equipped guns and the last weapon type kept in local storage, and
 * Uninitialize destroys the flock and scene-actor objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBatchDataCenter
{
    private GameObject m_Root;								//临时GameObject，销毁object时需要
    private GameObject m_SceneFlocksRoot;					//副本Agent父节点
    private GameObject m_SceneConnaturalRoot;				//场景 Agent
    private GameObject m_SceneSwitchRoot;					//场景开关父节点
    private LevelDataInfo m_DataInfo;						//副本数据信息
    private LevelObjectMgr m_ActorObjectMgr;                //objectmanager
    private LevelSwitchMgr m_levelSwitchMgr;

    /// <summary>
    /// Set only by CreateLevelDataWithFile; Initialize clears it before checking it.
    /// </summary>
    private bool levelDataInfoInited = false;

    public LevelBatchDataCenter()
    {
    }

    /// <summary>
    /// A levelID of 0 only stores the managers, creating no roots and loading no data. Otherwise
    /// the three child roots hang under one top root. A missing data file is only logged and the
    /// roots remain, but later calls that read m_DataInfo need it to be non-null.
    /// </summary>
    public void Initialize(int levelID, LevelAttr config, LevelObjectMgr actorObjectMgr, LevelSwitchMgr levelSwitchMgr)
    {
        levelDataInfoInited = false;
        m_ActorObjectMgr = actorObjectMgr;
        m_levelSwitchMgr = levelSwitchMgr;
        
        if (levelID == 0)
        {
            return;
        }

        m_Root = m_ActorObjectMgr.CreateRoot("LevelObjectMgr", null);
        m_SceneFlocksRoot = m_ActorObjectMgr.CreateRoot("SceneFlocksRoot", m_Root);
        m_SceneConnaturalRoot = m_ActorObjectMgr.CreateRoot("ConnaturalActorRoot", m_Root);
        m_SceneSwitchRoot = m_ActorObjectMgr.CreateRoot("m_SceneSwitchRoot", m_Root);

        //先CreateLevelObject
        if (!levelDataInfoInited)
        {
            m_DataInfo = CreateLevelObjectWithFile(config.levelDataName);
        }

        if (m_DataInfo == null)
        {
            LuaInterface.Debugger.LogWarning("invalid level data info : " + config.levelDataName);
            return;
        }
    }

    #region get function
    public GameObject GetEnemyRoot()
    {
        return m_SceneConnaturalRoot;
    }
    #endregion

    /// <summary>
    /// Needs a prior Initialize that loaded m_DataInfo. Preloading is set up before any object is
    /// made; scene content is then created and announced. Enemies are preloaded at a point 100
    /// units behind the first birth point along z, and the batch manager is started last.
    /// </summary>
    public void CreateLevelObjects() 
    {
        m_ActorObjectMgr.PreloadInit(m_DataInfo);
        
        //建筑物
        CreateSceneBlocksObjects();
        //开关
        CreateSceneSwitchsObjects();
        //Agent
        CreateConnaturalActor();
        Messenger.Broadcast<LevelDataInfo>("MSG_LEVEL_SINGLE_ALL_ENEMY_KNOWED", m_DataInfo);

        Vector3 encodedPos = new Vector3(m_DataInfo.birth[0].Position.x, m_DataInfo.birth[0].Position.y, m_DataInfo.birth[0].Position.z - 100);
        m_ActorObjectMgr.PreloadEnemys(encodedPos, false);

        LevelSys _LevelSys = LevelSys.Instance;
        _LevelSys.GetLevelBatchMgr().Start();
    }

    /// <summary>
    /// Clears the data, then releases preloading and destroys objects. Both manager calls are
    /// skipped when m_ActorObjectMgr was never set.
    /// </summary>
    public void Uninitialize()
    {
        m_DataInfo = null;
        levelDataInfoInited = false;
        if (m_ActorObjectMgr != null)
        {
            m_ActorObjectMgr.PreloadUnInit();
        }
        CleanAllObject();
    }

    public LevelDataInfo GetDataInfo()
    {
        return m_DataInfo;
    }

    /// <summary>
    /// A null agent from the manager is returned at once. Equipped guns are added in ascending
    /// weaponType order, so listGun[0] holds the lowest type and becomes the stored default when
    /// nothing is saved yet; that branch needs at least one equipped gun.
    /// </summary>
    public Agent CreatePlayer(int roleID, PlayerDataComp playerData, bool isHero = true)
    {
        Agent resAgent = null;
        if (isHero)
        {
            resAgent = m_ActorObjectMgr.CreateHero(roleID, null);
        }
        else
        {
            resAgent = m_ActorObjectMgr.CreatePlayer(0, roleID, null);
        }

        if (resAgent == null)
        {
            return resAgent;
        }

        AgentHuman agentHuman = resAgent as AgentHuman;
        
        //trick
        agentHuman.IsOwner = true;
        List<GunData> listGun = new List<GunData>();

        foreach (KeyValuePair<int,GunData> item in GunMgr.Instance.EquipGun)
        {
            listGun.Add(item.Value);
        }

        //sort By gun type
        listGun.Sort(
            delegate(GunData x, GunData y)
            {
                return x.WeaponConfig.weaponType.CompareTo(y.WeaponConfig.weaponType);
            }
        );

        for (int i = 0; i < listGun.Count; ++i)
        {
            agentHuman.WeaponComponent.AddWeapon(listGun[i]);
        }
        // The grenade thrower (weapon 9901, as the enemies'): btn_bomb throws the bag's grenades with it.
        GunData grenade = new GunData();
        grenade.EnemyInit(9901, 1);
        agentHuman.WeaponComponent.AddWeapon(grenade);
        
        StorageModel storageModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_LastBattleUseGun);
        if (string.IsNullOrEmpty(storageModel.SaveValue))
        {
            storageModel.SaveValue = listGun[0].WeaponConfig.weaponType.ToString();
            storageModel.Save();
        }
        else
        {
            // The stored value is a weaponType written as a decimal string. The first gun of that
            // type becomes current; if none matches, the current weapon is left unchanged.
            int weaponType = int.Parse(storageModel.SaveValue);
            for (int i = 0; i < listGun.Count; ++i)
            {
                if (listGun[i].WeaponConfig.weaponType == weaponType)
                {
                    agentHuman.WeaponComponent.SetCurrentWeapon(listGun[i].WeaponConfig.id);
                    break;
                }
            }
        }

        // Parents the agent to a scene object named "Agent" when one exists. It is then placed at
        // the first birth point, or at local zero when the level has none, before "Activate" is
        // sent.
        GameObject agentGo = GameObject.Find("Agent");
        if (agentGo != null)
            resAgent.Transform.parent = agentGo.transform;
        if (m_DataInfo != null && m_DataInfo.birth.Length > 0)
        {
            Utility_GameObject.SetObjectPosion(resAgent.gameObject, 
                                   m_DataInfo.birth[0].Position, 
                                   m_DataInfo.birth[0].Rotate, 
                                   m_DataInfo.birth[0].Scale);
        }
        else
        {
            resAgent.Transform.localPosition = Vector3.zero;
            resAgent.Transform.localEulerAngles = Vector3.zero;
        }
        resAgent.GameObject.SendMessage("Activate");

        return resAgent;
    }

    /// <summary>
    /// parent defaults to the flock root. Role IDs accepted by Utility_GameObject.IsEnemy become
    /// agents under parent and are returned. Any other ID becomes a plain GameObject under the
    /// scene-actor root whatever parent was passed, and null is returned, so LevelBatch neither
    /// counts nor tracks it.
    /// </summary>
    public Agent CreateEnemy(int RoleID, Vector3 Position, Vector3 Rotate,Vector3 Scale, Transform parent)
    {
        Agent resAgent = null;
        if (parent == null)
        {
            parent = m_SceneFlocksRoot.transform;
        }

        if (Utility_GameObject.IsEnemy(RoleID))
        {
            resAgent = m_ActorObjectMgr.CreateMontserObject(RoleID, Position, Rotate, Scale, false);
            if (resAgent != null)
            {
                resAgent.gameObject.transform.parent = parent;
                resAgent.gameObject.SetActive(true);
            }
        }
        else
        {
            GameObject go = m_ActorObjectMgr.CreateEnemyByPos(RoleID, Position, Rotate, Scale);
            if (go != null)
            {
                go.SetActive(true);
                go.transform.parent = m_SceneConnaturalRoot.transform;
            }
        }

        return resAgent;
    }

    public void AddEnemy(int flockIndex, int RoleID, Vector3 Position, Vector3 Rotate, Vector3 Scale, float patrolRadius)
    {
        // Appends an enemy description to that flock in the loaded data without creating an
        // object. Nothing happens when the data, the flock or its enemy array is null.
        if (m_DataInfo != null && m_DataInfo.Flock[flockIndex] != null && m_DataInfo.Flock[flockIndex].Enemy != null)
        {
            LevelEnemy levelEnemy = new LevelEnemy();
            levelEnemy.RoleID = RoleID;
            levelEnemy.normalAttr.Set(Position, Rotate, Scale);
            levelEnemy.patrolRadius = patrolRadius;
            m_DataInfo.Flock[flockIndex].AddEnemy(levelEnemy);
        }
    }

    public GameObject AddSceneSwitch(int roleID, int startID, int endID, Vector3 switchPos, Vector3 switchRotate, Vector3 switchScale)
    {
        // Records the switch in the loaded data with an adjusted position, then creates its object
        // and returns the GameObject. Unlike CreateSceneSwitchsObjects, it neither parents it nor
        // registers it with m_levelSwitchMgr; m_DataInfo must be loaded.
        LevelSceneSwitch sceneSwitch = m_DataInfo.AddSceneSwitch();
        sceneSwitch.RoleID = roleID;
        sceneSwitch.switchID = startID;
        sceneSwitch.switchEndID = endID;

        switchPos = Utility_GameObject.AdjustPosition(switchPos);
        sceneSwitch.normalAttr.Set(switchPos, switchRotate, switchScale);
        return m_ActorObjectMgr.CreateSceneSwitchObject(sceneSwitch).gameObject;
    }

    public void CreateConnaturalActor()
    {
        CreateSceneEnemyObjects();
    }

    /*
     * 创建批次刷怪触发器 - 真实触发器
     */
    public void CreateBatchTriggerObject(LevelTrigger triggerInfo, int nFlockID, int nGroupID, int nTriggerCount)
    {
        // The trigger object carries the same flock index, group ID and placement count that
        // LevelBatch tracks. It must have a LevelEnemyFlockTrigger component, and
        // controledByScript is true only for CONTROL_BY_SCRIPTS.
        GameObject obj = m_ActorObjectMgr.CreateBatchTriggerObject(triggerInfo.normalAttr.Position, 
                                                                   triggerInfo.normalAttr.Rotate,
                                                                   triggerInfo.normalAttr.Scale, 
                                                                   nFlockID, 
                                                                   nGroupID,
                                                                   nTriggerCount);
        obj.transform.parent = m_SceneFlocksRoot.transform;
        LevelEnemyFlockTrigger trigger = obj.GetComponent<LevelEnemyFlockTrigger>();
        trigger.controledByScript = (triggerInfo.Birth != TriggerBirth.CONTROL_BY_SCRIPTS ? false : true);
    }

    private int GeneralItemDropIdx(int enemyIndex)
    {
        // Scene enemies take group slot 99 of the key layout used by
        // LevelBatch.GeneralItemDropIdx, so enemy 5 gets 99000005.
        return 99 * 1000000 + enemyIndex;
    }
    public void GetAllEnemyItemDropIdx(Dictionary<int, int> container)
    {
        int nIdx = 0;
        int roleID = 0;
        // Adds one key per scene enemy, overwriting any existing entry; nothing is added when no
        // data is loaded.
        if (m_DataInfo != null)
        {
            int nEnemyCount = m_DataInfo.SceneEnemyCount;
            for (int i = 0; i < nEnemyCount; ++i)
            {
                roleID = m_DataInfo.SceneEnemys[i].RoleID;
                nIdx = GeneralItemDropIdx(i);
                container[nIdx] = roleID;
            }
        }
    }

    private bool CreateSceneBlocksObjects()
    {
        // Blocks go under the scene-actor root and are activated; the method returns true in every
        // case.
        if (m_DataInfo != null && m_DataInfo.SceneBlocks != null && m_DataInfo.SceneBlocksCount > 0)
        {
            GameObject go = null;
            int num = m_DataInfo.SceneBlocksCount;
            for (int i = 0; i < num; ++i)
            {
                go = m_ActorObjectMgr.CreateSceneBlockObject(m_DataInfo.SceneBlocks[i]);
                if (go != null)
                {
                    go.transform.parent = m_SceneConnaturalRoot.transform;
                    go.SetActive(true);
                }
            }
        }
        return true;
    }

    private bool CreateSceneSwitchsObjects()
    {
        // Switches are created inactive under the switch root and registered by role ID.
        // SetNotifySwitch runs once, after all of them are registered.
        if (m_DataInfo != null && m_DataInfo.SceneSwitchs != null && m_DataInfo.SceneSwitchs.Length > 0)
        {
            BaseSwitch onSwitch = null;
            int count = m_DataInfo.SceneSwitchsCount;
            for (int i = 0; i < count; ++i)
            {
                onSwitch = m_ActorObjectMgr.CreateSceneSwitchObject(m_DataInfo.SceneSwitchs[i]);
                if (onSwitch != null)
                {
                    onSwitch.transform.parent = m_SceneSwitchRoot.transform;
                    onSwitch.gameObject.SetActive(false);
                    m_levelSwitchMgr.AddLevelSwitch(m_DataInfo.SceneSwitchs[i].RoleID, onSwitch);
                }
            }
            m_levelSwitchMgr.SetNotifySwitch();
        }

        return true;
    }

    /// <summary>
    /// Create_s the scene enemy objects.
    /// </summary>
    /// <returns><c>true</c>, if scene enemy objects was created, <c>false</c> otherwise.</returns>
    private bool CreateSceneEnemyObjects()
    {
        // Scene enemies are parented to the scene-actor root and are not added to any LevelBatch
        // tracking list here, so they do not enter batch counts.
        if (m_DataInfo != null && m_DataInfo.SceneEnemys != null && m_SceneConnaturalRoot != null)
        {
            Agent html5Enemy = null;
            int count = m_DataInfo.SceneEnemyCount;
            for (int i = 0; i < count; ++i)
            {
                html5Enemy = CreateEnemy(m_DataInfo.SceneEnemys[i].RoleID,
                            m_DataInfo.SceneEnemys[i].normalAttr.Position,
                            m_DataInfo.SceneEnemys[i].normalAttr.Rotate,
                            m_DataInfo.SceneEnemys[i].normalAttr.Scale,
                            m_SceneConnaturalRoot.transform);

                if (html5Enemy != null)
                {
                    html5Enemy.GameObject.SetActive(true);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Cleans all object.
    /// </summary>
    private void CleanAllObject()
    {
        // Flock objects and their children are destroyed while the flock root stays. Scene actors
        // are destroyed one level deep, then the scene-actor root itself is destroyed and set to
        // null. The switch root and top root are not touched here.
        if (m_ActorObjectMgr != null)
        {
            if (m_SceneFlocksRoot != null)
            {
                CleanObjectChildren(m_SceneFlocksRoot, 2);
            }
            if (m_SceneConnaturalRoot != null)
            {
                CleanObjectChildren(m_SceneConnaturalRoot, 1);
                m_ActorObjectMgr.DestoryObject(m_SceneConnaturalRoot);
                m_SceneConnaturalRoot = null;
            }
        }
    }

    /// <summary>
    /// Cleans the object children.
    /// </summary>
    /// <param name="Parents">Parents.</param>
    /// <param name="depth">Depth.</param>
    private void CleanObjectChildren(GameObject Parents, int depth = 1)
    {
        // depth counts levels below Parents: 1 destroys direct children, and 2 also their
        // children, each descendant before its parent. A depth of 0 or a null parent does nothing.
        if (Parents != null && depth > 0)
        {
            GameObject child = null;
            int count = Parents.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                child = Parents.transform.GetChild(i).gameObject;
                CleanObjectChildren(child, depth - 1);

                m_ActorObjectMgr.DestoryObject(child);
            }
        }
    }

    public static LevelDataInfo CreateLevelObjectWithFile(string FilePath)
    {
        // The path always sits under "LocalConfig/SubLevelData/". The result is whatever
        // DataEdit.Load returns, and Initialize treats null as missing data.
        string fullpath = "LocalConfig/SubLevelData/" + FilePath;
        DataEdit edit = new DataEdit(EncryptKeys.Encrypt);
        LevelDataInfo value = edit.Load<LevelDataInfo>(fullpath);
        return value;
    }

    /* 创建副本信息 动态创建 测试用 */
    public LevelDataInfo CreateLevelDataWithFile(string FilePath)
    {
        // Marks the data as loaded, then rebuilds the batch manager through LevelSys using the
        // LevelAttr row of the current level, and returns the new data.
        m_DataInfo = CreateLevelObjectWithFile(FilePath);

        levelDataInfoInited = true;

        LevelSys _LevelSys = LevelSys.Instance;
        _LevelSys.GetLevelBatchMgr().Uninitialize();
        LevelAttr config = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(_LevelSys.GetCurLevelID());
        _LevelSys.GetLevelBatchMgr().Initialize(this, config);
        return m_DataInfo;
    }
}
