/*
 * A lazily created singleton that builds and tears down level objects: the hero, enemies, scene
 * blocks, switches and trigger volumes. Enemies come from a PathologicalGames SpawnPool named
 * "Agent" when a prefab pool exists for their role id, and otherwise straight from ActorFactory.
 * Preload counts per role id are collected in m_dicDataFinally by PreloadInit and AddPreloadInfo.
 * PreloadEnemys or AddExtPreloadInfo then turns them into prefab pools. Initialize must run before
 * any create call, because creation goes through m_ActorFactory. DestroyEnemy returns pooled
 * instances to the pool, and PreloadUnInit or Uninitialize empties and destroys the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using System.Collections;
using TableDefine;

/// <summary>
/// 管理关卡涉及到的对象的生命和事件
/// </summary>
public class LevelObjectMgr
{   
    public static LevelObjectMgr Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new LevelObjectMgr();
            }
            return s_instance;
        }
    }

    public void Initialize()
    {
        m_ActorFactory = ActorFactory.Instance;
        // Clearing the preload counts here keeps one level's role counts from carrying over into
        // the next.
        m_dicDataFinally.Clear();
    }

    public void Uninitialize()
    {
        m_ActorFactory = null;
        m_dicDataFinally.Clear();
        // Destroys the pool after the factory reference is cleared; later enemy creation finds no
        // pool and no factory.
        PreloadUnInit();

        Client.StopMonoCoroutine(PreShowEnemy(0, position: Vector3.one));
    }

    private LevelObjectMgr()
    {
    }

    public GameObject CreateRoot(string strName, GameObject parent)
    {
        // The root is placed at the origin with unit scale before parenting, so its transform is
        // set relative to the world, not to the parent.
        GameObject root = new GameObject();
        if(root) 
        {
            Utility_GameObject.SetObjectPosion(root,Vector3.zero,Vector3.zero,Vector3.one);
            //把生成的怪设置为关卡的子
            if (parent != null)
            {
			    root.transform.parent = parent.transform;
            }
			root.SetActive(true);
            root.name = strName;			
        }
        return root;
    }

    public Agent CreateHero(int roleConfigID, AgentBlackBoard playerData)
    {
        // The hero is always created with guid 0.
        Agent hero = CreatePlayer(0, roleConfigID, playerData);
        if (hero != null)
        {            
            return hero;
        }
        return null;
    }

    private void AddSharedComponets(Agent player, GameObject go)
    {
    }

    /// <summary>
    /// Builds an Agent from the role's player attributes. Health, max health and defense grow
    /// linearly with the experience level. For example, with heroHp 100, hpExtra 10 and level 5,
    /// health is 100 + 4 × 10 = 140. At level 1 the base values are used unchanged.
    /// </summary>
    public Agent CreatePlayer(ulong guid, int roleConfigID, AgentBlackBoard playerData)
    {
        RoleAttr attr = RoleAttr.Create(roleConfigID, true);

        GameObject pPlayer = m_ActorFactory.CreatePlayer(attr.PAttr.heroModel, string.Empty);
        Agent pAgent = null;
        if(pPlayer)
        {
            pPlayer.SetActive(true);

            pAgent = pPlayer.GetComponent<Agent>();
            AddSharedComponets(pAgent, pPlayer);
        }

        pAgent.BlackBoard.ModelData = attr;
        pAgent.BlackBoard.BaseSetup.MaxWalkSpeed = attr.PAttr.walkSpeed;
        pAgent.BlackBoard.BaseSetup.MaxRunSpeed = attr.PAttr.runSpeed;
        pAgent.BlackBoard.Health = attr.PAttr.heroHp + (ExpLevelMgr.Instance.GetLevel() - 1) * attr.PAttr.hpExtra;
        pAgent.BlackBoard.BaseSetup.MaxHealth = attr.PAttr.heroHp + (ExpLevelMgr.Instance.GetLevel() - 1) * attr.PAttr.hpExtra;
        pAgent.BlackBoard.defense = attr.PAttr.heroDef + (ExpLevelMgr.Instance.GetLevel() - 1) * attr.PAttr.defExtra;

        return pAgent;
    }

    /// <summary>
    /// Spawns an enemy from the pool if a prefab pool keyed by the role id's string exists, and
    /// otherwise creates one through the factory. It then places it, fills its blackboard from the
    /// enemy attributes and announces it. The MSG_ENEMY_BORN broadcast is what adds it to
    /// LevelEnemyContainer's live list, and GameZone.AddEnemy registers it with the zone.
    /// </summary>
    public Agent CreateMontserObject(int RoleID,
        Vector3 Position,
        Vector3 Rotate,
        Vector3 Scale, 
        bool isServerControl = false, 
        Transform parent = null) // 不使用对象池的id是debug模式用
    {
        GameObject obj = null;
        if (m_enemyPool != null)
        {
            //remember when Despawn the object need to manual set the active status to false
            if (m_enemyPool.prefabs.ContainsKey(RoleID.ToString()))
            {
                Transform inst = m_enemyPool.Spawn(RoleID.ToString());
                if (inst != null)
                {
                    obj = inst.gameObject;
                    InitSpawnedObject(inst);
                }
            }
        }
        
        // The factory fallback covers both a missing pool and a role id that was never preloaded.
        if (obj == null)
        {
            obj = CreateEnemyDirect(RoleID, isServerControl);
        }

        if (obj == null)
        {
            LuaInterface.Debugger.LogWarning("create enemy error----- can't find id:" + RoleID.ToString());
            return null;
        }

        Agent pAgent = obj.GetComponent<Agent>();

        // The object stays inactive while it is moved and snapped to the ground, then is activated
        // at its final position.
        obj.SetActive(false);

        //--设置初始位置
        Utility_GameObject.SetObjectPosion(obj, Position, Rotate, Scale);
        //--获取地面高度
        Utility_GameObject.AdjustCharacterToLand(obj);

        // Server-controlled enemies are kept out of LevelActorMgr here; only locally controlled
        // ones are added with id 0.
        if (!isServerControl)
        {
            //不需要服务端控制，直接添加的模型管理表里
            LevelActorMgr.Instance.AddActor(pAgent, 0);
        }

        pAgent.IsOwner = false;
        obj.SetActive(true);

        //属性的保存,修改成modeldata那种传参数的方式

        RoleAttr attr = RoleAttr.Create(RoleID, false);

        if (pAgent != null)
        {
            pAgent.BlackBoard.ModelData = attr;
            pAgent.BlackBoard.BaseSetup.MaxWalkSpeed = attr.EAttr.walkSpeed;
            pAgent.BlackBoard.BaseSetup.MaxRunSpeed = attr.EAttr.runSpeed;
            pAgent.BlackBoard.Health = attr.EAttr.hp;
            pAgent.BlackBoard.BaseSetup.MaxHealth = attr.EAttr.hp;
            pAgent.BlackBoard.defense = attr.EAttr.defense;
        }
        // Activate is sent after the blackboard stats are set, so any handler sees this enemy's
        // health and speeds.
        obj.SendMessage("Activate");

        Messenger.Broadcast<Agent>("MSG_ENEMY_BORN", pAgent);
        GameZone.Instance.AddEnemy(pAgent);
        return pAgent;
    }

    /// <summary>
    /// Same flow as CreateMontserObject, but with a RoleAttr the caller already built. The pool key
    /// and factory lookup use roleAttr.EAttr.id, and its stats are copied without reading the
    /// config again.
    /// </summary>
    public Agent CreateMonsterObject(RoleAttr roleAttr,
                                            Vector3 Position,
                                            Vector3 Rotate,
                                            Vector3 Scale, 
                                            bool isServerControl = false, 
                                            Transform parent = null) // 不使用对象池的id是debug模式用
    {
        GameObject obj = null;
        if (m_enemyPool != null)
        {
            //remember when Despawn the object need to manual set the active status to false
            if (m_enemyPool.prefabs.ContainsKey(roleAttr.EAttr.id.ToString()))
            {
                Transform inst = m_enemyPool.Spawn(roleAttr.EAttr.id.ToString());
                if (inst != null)
                {
                    obj = inst.gameObject;
                    InitSpawnedObject(inst);
                }
            }
        }
        
        if (obj == null)
        {
            obj = CreateEnemyDirect(roleAttr.EAttr.id, isServerControl);
        }

        if (obj == null)
        {
            LuaInterface.Debugger.LogWarning("create enemy error----- can't find id:" + roleAttr.EAttr.id.ToString());
            return null;
        }

        Agent pAgent = obj.GetComponent<Agent>();

        obj.SetActive(false);

        //--设置初始位置
        Utility_GameObject.SetObjectPosion(obj, Position, Rotate, Scale);
        //--获取地面高度
        Utility_GameObject.AdjustCharacterToLand(obj);

        if (!isServerControl)
        {
            //不需要服务端控制，直接添加的模型管理表里
            LevelActorMgr.Instance.AddActor(pAgent, 0);
        }

        pAgent.IsOwner = false;
        obj.SetActive(true);

        if (pAgent != null)
        {
            pAgent.BlackBoard.ModelData = roleAttr;
            pAgent.BlackBoard.BaseSetup.MaxWalkSpeed = roleAttr.EAttr.walkSpeed;
            pAgent.BlackBoard.BaseSetup.MaxRunSpeed = roleAttr.EAttr.runSpeed;
            pAgent.BlackBoard.Health = roleAttr.EAttr.hp;
            pAgent.BlackBoard.BaseSetup.MaxHealth = roleAttr.EAttr.hp;
            pAgent.BlackBoard.defense = roleAttr.EAttr.defense;
        }
        obj.SendMessage("Activate");

        Messenger.Broadcast<Agent>("MSG_ENEMY_BORN", pAgent);
        GameZone.Instance.AddEnemy(pAgent);
        return pAgent;
    }

    /// <summary>
    /// The pool is keyed by role id, but the factory builds from the modelId in the EnemyAttr row.
    /// A role id with no row returns null.
    /// </summary>
    private GameObject CreateEnemyDirect(int roleID, bool serverControl = false)
    {
        EnemyAttr data = ConfigDataHelper.GetConfigDataById<EnemyAttr>(EnemyAttr.tableName, roleID);
        if (data == null)
        {
            return null;
        }
        GameObject obj = m_ActorFactory.CreateEnemy(data.modelId, string.Empty);

        return obj;
    }

    /// <summary>
    /// Creates an enemy outside the pool with no actor registration, stats or born message, so
    /// LevelEnemyContainer does not track it.
    /// </summary>
    public GameObject CreateEnemyByPos(int roleID, Vector3 Pos, Vector3 Towards, Vector3 Scale)
    {
        GameObject pEnemy = CreateEnemyDirect(roleID);

        Utility_GameObject.SetObjectPosion(pEnemy, Pos, Towards, Scale);
       
        return pEnemy;
    }

    /// <summary>
    /// Pooled instances are hidden before Despawn and parented back under the pool, so a later
    /// Spawn does not show them in their old state. Other enemies go to the factory to be
    /// destroyed. Both paths then remove the enemy from LevelActorMgr and GameZone and uninitialize
    /// the agent.
    /// </summary>
    public void DestroyEnemy(Agent enemy)
    {
        if (enemy == null)
        {
            return;
        }

        if (m_enemyPool != null && m_enemyPool.IsSpawned(enemy.Transform))
        {
            //---自己负责重置对象的状态，立即隐藏，不然生成那一瞬间还是激活状态
            InitDespawnedObject(enemy.Transform);
            m_enemyPool.Despawn(enemy.Transform, this.m_enemyPool.transform);
        }
        else
        {
            DestoryObject(enemy.GameObject);
        }

        LevelActorMgr.Instance.RemoveActor(enemy);
        GameZone.Instance.RemoveEnemy(enemy);
        
        enemy.UnInitialize();	
    }

    public GameObject CreateSceneBlockObject(LevelSceneBlock info)
    {
        GameObject pBlock = m_ActorFactory.CreateSceneBlock(info.RoleID, string.Empty);
        Utility_GameObject.SetObjectPosion(pBlock, info.normalAttr.Position, info.normalAttr.Rotate, info.normalAttr.Scale);
        LevelSceneBlockProcess pBlockProcess = Utility_GameObject.AddMonoBehaviour<LevelSceneBlockProcess>(pBlock);
        pBlockProcess.m_blockAttr = info.Attr;
        return pBlock;
    }

    /// <summary>
    /// Loads the switch prefab from Resources by the model name in SwitchAttr. The object keeps
    /// unit scale, and normalAttr.Scale sizes a trigger box instead, so the trigger area can change
    /// without stretching the model.
    /// </summary>
    public BaseSwitch CreateSceneSwitchObject(LevelSceneSwitch info)
    {
        SwitchAttr data = ConfigDataHelper.GetConfigDataById<SwitchAttr>(SwitchAttr.tableName,info.RoleID);
        string path = "Prefabs/Switch/" + data.model;
        GameObject pSWObj = (GameObject)GameObject.Instantiate(Resources.Load(path));

        Utility_GameObject.SetObjectPosion(pSWObj, 
                                            info.normalAttr.Position, 
                                            info.normalAttr.Rotate, 
                                            new Vector3(1, 1, 1));

        pSWObj.layer = ObjectLayer.IgnoreRayCast;

        BoxCollider pBoxCollider = pSWObj.AddComponent<BoxCollider>();
        if (pBoxCollider != null)
        {
            pBoxCollider.size = info.normalAttr.Scale;
            pBoxCollider.isTrigger = true;
        }
        BaseSwitch pSwitch = Utility_GameObject.AddMonoBehaviour<BaseSwitch>(pSWObj);
        pSwitch.SetData(data);

        return pSwitch;
    }

    public GameObject GetBatchControlObject(int nFlockID, int nGroupID)
    {
        // The name is built as group id then flock id, the same pattern CreateBatchTriggerObject
        // uses. For flock 3 in group 2 the lookup is "EnemyGroupTrigger_2_3".
        string strName = "EnemyGroupTrigger_" + nGroupID + "_" + nFlockID;
        GameObject pFlockTrigger = GameObject.Find(strName);
        if (pFlockTrigger != null)
        {
            return pFlockTrigger;
        }

        return null;
    }

    /// <summary>
    /// Builds a named flock trigger from two box colliders. One is a trigger volume of size Scale.
    /// The other is a solid collider of the same width and height but only 0.1 deep. The object
    /// stays inactive until the LevelEnemyFlockTrigger fields are set.
    /// </summary>
    public GameObject CreateBatchTriggerObject(Vector3 Position, Vector3 Rotate, Vector3 Scale,
                                           int nFlockID, int nGroupID, int nTriggerCount)
    {
        string strName = "EnemyGroupTrigger_" + nGroupID + "_" + nFlockID;

        GameObject pFlockTrigger = new GameObject();
        Utility_GameObject.SetObjectPosion(pFlockTrigger, Position, Rotate, new Vector3(1, 1, 1));
        pFlockTrigger.SetActive(false);
        pFlockTrigger.name = strName;
        pFlockTrigger.layer = ObjectLayer.IgnoreRayCast;

        BoxCollider pBoxCollider = pFlockTrigger.AddComponent<BoxCollider>();
        if (pBoxCollider != null)
        {
            pBoxCollider.size = Scale;
            pBoxCollider.isTrigger = true;
        }

        BoxCollider pBoxCollider2 = pFlockTrigger.AddComponent<BoxCollider>();
        if (pBoxCollider2 != null)
        {
            float LocalZ = Scale.z;
            // Scale is a copied struct parameter, so shrinking z only affects the second collider,
            // and restoring it has no effect outside this method.
            Scale.z = 0.1f;
            pBoxCollider2.size = Scale;
            Scale.z = LocalZ;
            pBoxCollider2.isTrigger = false;
        }

        LevelEnemyFlockTrigger pFTrigger = Utility_GameObject.AddMonoBehaviour<LevelEnemyFlockTrigger>(pFlockTrigger);
        pFTrigger.nFlockID = nFlockID;
        pFTrigger.nGroupID = nGroupID;
        pFTrigger.nTriggerCount = nTriggerCount;
        pFlockTrigger.SetActive(true);
        return pFlockTrigger;
    }

    public GameObject CreateGuideTriggerObject(Vector3 Position, Vector3 Rotate, Vector3 Scale, int guideStep, int guideSubStep)
    {
        // The name holds only guideStep, so triggers for different sub-steps of the same step
        // share a name.
        string strName = "GuideTrigger_" + guideStep;

        GameObject pGuideTrigger = new GameObject();
        Utility_GameObject.SetObjectPosion(pGuideTrigger, Position, Rotate, new Vector3(1, 1, 1));
        pGuideTrigger.SetActive(false);
        pGuideTrigger.name = strName;
        pGuideTrigger.layer = ObjectLayer.MissionTrigger;

        BoxCollider collider = pGuideTrigger.AddComponent<BoxCollider>();
        if (collider != null)
        {
            collider.size = Scale;
            collider.isTrigger = true;
        }

        GuideFlockTrigger flockTrigger = Utility_GameObject.AddMonoBehaviour<GuideFlockTrigger>(pGuideTrigger);
        flockTrigger.guideStep = guideStep;
        flockTrigger.guideSubStep = guideSubStep;
        pGuideTrigger.SetActive(true);

        return pGuideTrigger;
    }

    public void DestoryObject(GameObject go)
    {
        if (go != null && m_ActorFactory != null)
        {
            m_ActorFactory.DestroyActor(go);
        }
    }

    /// <summary>
    /// 添加额外的预加载数据
    /// </summary>
    /// <param name="extraPreloadDict"></param>
    public void AddPreloadInfo(Dictionary<int, int> extraPreloadDict)
    {
        // Merges counts by keeping the larger value per role id. For example, existing {101:3}
        // merged with {101:5, 102:2} becomes {101:5, 102:2}.
        foreach(KeyValuePair<int, int> kp in extraPreloadDict)
        {
            if(m_dicDataFinally.ContainsKey(kp.Key))
            {
                if(m_dicDataFinally[kp.Key] < kp.Value)
                {
                    m_dicDataFinally[kp.Key] = kp.Value;
                }
            }
            else
            {
                m_dicDataFinally.Add(kp.Key, kp.Value);
            }
        }
    }

    /// <summary>
    /// Creates the pool if needed, then sets up prefab pools only for the ids in extraPreloadDict.
    /// For ids that already have a prefab pool, InitPreloadEnemys uses the merged count rather than
    /// the count passed in.
    /// </summary>
    public void AddExtPreloadInfo(Dictionary<int, int> extraPreloadDict, Vector3 heroPosition)
    {
        AddPreloadInfo(extraPreloadDict);

        if(m_enemyPool == null)
        {
            m_enemyPool = PoolManager.Pools.Create(POOL_ENEMY);
            m_enemyPool.logMessages = false;
        }
        foreach(KeyValuePair<int, int> kp in extraPreloadDict)
        {
            InitPreloadEnemys(kp.Key, kp.Value, heroPosition);
        }
    }

    public void PreloadInit(LevelDataInfo levelInfo)
    {
        if (levelInfo == null)
        {
            return;
        }

        // Only fills m_dicDataFinally; no pool or objects exist until PreloadEnemys runs.
        CalcEnemyListTobePreload(levelInfo, m_dicDataFinally);
    }

    public void PreloadUnInit()
    {
        if (m_enemyPool != null)
        {
            m_enemyPool.DespawnAll();
            // Despawning everything before destroying the pool means pooled enemies are returned
            // before the pool itself goes away.
            PoolManager.Pools.Destroy(m_enemyPool.poolName);
            m_enemyPool = null;
        }
    }

    /// <summary>
    /// 计算需要预加载的敌人怪物列表
    /// </summary>
    /// <param name="levelInfo"></param>
    /// <param name="dicDataFinally"></param>
    private void CalcEnemyListTobePreload(LevelDataInfo levelInfo, Dictionary<int, int> dicDataFinally)
    {
        Dictionary<int, int> dicEnemies = new Dictionary<int, int>();
        int monsterId = 0;
        for (int i = 0; i < levelInfo.LevelFlockCount; i++)
        {
            // The per-flock dictionary is reused, so it must be cleared at the start of each
            // flock.
            dicEnemies.Clear();
            for (int j = 0; j < levelInfo.Flock[i].EnemyCount; j++)
            {
                //预加载应该传入的是RoleId
                monsterId = levelInfo.Flock[i].Enemy[j].RoleID;
                if(false == Utility_GameObject.IsEnemy(monsterId))
                {
                    continue;
                }

                if(false == dicEnemies.ContainsKey(monsterId))
                {
                    dicEnemies.Add(monsterId, 1);
                }
                else
                {
                    dicEnemies[monsterId]++;
                }
            }

            foreach(KeyValuePair<int, int> kp in dicEnemies)
            {
                if(false == dicDataFinally.ContainsKey(kp.Key))
                {
                    dicDataFinally.Add(kp.Key, kp.Value);
                }
                else
                {
                    if( dicDataFinally[kp.Key] < kp.Value)
                    {
                        dicDataFinally[kp.Key] = kp.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 预加载敌人
    /// </summary>
    /// <param name="heroPosition"></param>
    public void PreloadEnemys(Vector3 heroPosition, bool IsSrvContorl = false)
    {
        if (m_enemyPool == null)
        {
            m_enemyPool = PoolManager.Pools.Create(POOL_ENEMY);
            m_enemyPool.logMessages = false;
        }

        // Every role id collected so far gets a prefab pool sized from its count.
        foreach (KeyValuePair<int, int> kp in m_dicDataFinally)
        {
            InitPreloadEnemys(kp.Key, kp.Value, heroPosition, IsSrvContorl);
        }
    }

    private void InitDespawnedObject(Transform prefab)
    {
        //---重置初始状态
        prefab.gameObject.SetActive(false);
    }

    private void InitSpawnedObject(Transform prefab)
    {
    }

    /// <summary>
    /// 预显示敌人，缓解卡顿效果
    /// </summary>
    /// <param name="modelID"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    private IEnumerator PreShowEnemy(int modelID, Vector3 position)
    {
        yield return null;
        if (m_ActorFactory != null)
        {
            //由工厂创建，而不是enemyPool创建，这样可以分清预加载的和正常加载的，不混乱
            GameObject go = m_ActorFactory.CreateEnemy(modelID, string.Empty);
            if (go != null)
            {
                InitDespawnedObject(go.transform);
                go.transform.position = position;
                go.SetActive(true);
                yield return null;
                yield return null;
                GameObject.Destroy(go);    
            }
        }
    }

    /// <summary>
    /// Sets up a prefab pool for one role id. A new id gets a hidden template named with the id
    /// string, which is the key Spawn uses, parented under the pool and wrapped in a PrefabPool. A
    /// pre-show coroutine also starts for it. An id that already has a prefab pool takes its count
    /// from m_dicDataFinally instead.
    /// </summary>
    private void InitPreloadEnemys(int RoleID, int nCount, Vector3 heroPosition, bool isServerControl = false)
    {

        int id = RoleID;
        PrefabPool prefabPool = m_enemyPool.GetPrefabPool(id.ToString());
        bool isNew = prefabPool == null ? true : false;
        //如果对象池里面没有该ID的对象，就执行创建，否则执行池里面的数量更正
        if (isNew)
        {
            EnemyAttr data = ConfigDataHelper.GetConfigDataById<EnemyAttr>(EnemyAttr.tableName, RoleID);
            Client.StartMonoCoroutine(PreShowEnemy(data.modelId, heroPosition));
            GameObject go = CreateEnemyDirect(id, isServerControl);
            go.name = id.ToString();
            go.transform.parent = this.m_enemyPool.transform;
            InitDespawnedObject(go.transform);
            prefabPool = new PrefabPool(go.transform);
        }
        else
        {
            nCount = m_dicDataFinally[id];
        }

        // The pool preloads twice the count and culls and caps at three times the count. For
        // example, a count of 4 preloads 8 instances and allows at most 12.
        int preloadCount = nCount * 2;
        prefabPool.preloadAmount = preloadCount;
        prefabPool.cullDespawned = true;
        prefabPool.cullAbove = preloadCount + nCount;
        prefabPool.limitInstances = true;
        prefabPool.limitAmount = preloadCount + nCount;
        //---基于以上操作，通过参数创建预加载的对象池和数量
        m_enemyPool.CreatePrefabPool(prefabPool);
    }

    private static LevelObjectMgr s_instance = null;
    private ActorFactory m_ActorFactory;
    //enemy对象池
    private SpawnPool m_enemyPool = null;
    private const string POOL_ENEMY = "Agent";
    /// <summary>
    /// Preload counts per role id, each the highest count any flock or extra request needs.
    /// </summary>
    private Dictionary<int, int> m_dicDataFinally = new Dictionary<int, int>();
}
