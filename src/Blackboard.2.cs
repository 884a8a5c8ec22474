/*
 * Holds game-wide and per-actor data and builds actors and the battle UI. GlobaleBlackboard is an
 * eagerly created singleton key/object store; ActorAttribute keeps typed values in separate
 * int-keyed dictionaries, and ActorDataComp wraps one of them and exposes named stats as
 * AttributeIndex slots. EnemyDataComp and PlayerDataComp fill those slots from config rows when
 * SetConfigID is called. ActorFactory turns a ModelRes id into an instantiated GameObject and then
 * adjusts it for its role. BattleMgr is a lazy singleton that, between Init and UnInit, tracks the
 * boss from Messenger events, switches control between the hero and a vehicle, and drives the
 * battle UI once LoadUI has delivered it.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary> 
/// 类名：  GlobaleBlackboard
/// 描述：  全局黑板类，用于全局保存数据
/// </summary>
public class GlobaleBlackboard
{
    //黑板的数据存储
    Dictionary<string, object> m_values = new Dictionary<string, object>();

    /// <summary>
    /// Created by the static initializer, so every caller of Instance shares one store for the
    /// whole run, and Clear is the only way to empty it.
    /// </summary>
    private static GlobaleBlackboard s_instance = new GlobaleBlackboard();
    public static GlobaleBlackboard Instance
    {
        get { return s_instance; }
    }

    //设置键值 
    public void SetValue (string keyID, object value)
    {
        // Adds a new key or overwrites an existing one, so SetValue never throws on a repeated
        // key; a null value is stored like any other.
        if (false == m_values.ContainsKey(keyID))
        {
            m_values.Add(keyID, value);
        }
        else
        {
            m_values[keyID] = value;
        }
    }
    //获取键值
    public object GetValue (string keyID)
    {
        // A missing key and a key stored with null both come back as null, so callers cannot tell
        // the two apart from this result.
        if (m_values.ContainsKey(keyID)) {
            return m_values[keyID];
        }
        return null;


    }

    public void Clear()
    {
        // Removes every entry at once; later GetValue calls return null until values are set
        // again.
        m_values.Clear();
    }

}//end class GlobaleBlackboard
/// <summary> **************************************
/// 类名：   ActorAttribute  
/// 描述：   ActorAttribute 属性容器
/// ***************************************
/// </summary>
public class ActorAttribute
{
    /// <summary>
    /// Each value type has its own dictionary, so the same int key can hold an int, a ulong, a
    /// string, a float and a bool independently of each other.
    /// </summary>
    Dictionary<int, int> m_dictIntAttribute = new Dictionary<int, int>(); //int值属性集
    Dictionary<int, ulong> m_dictULAttribute = new Dictionary<int, ulong>();

    Dictionary<int, string> m_dictStringAttribute = new Dictionary<int, string>();//string值属性集
    Dictionary<int, float> m_dictFloatAttribute = new Dictionary<int, float>();//float值属性集
    Dictionary<int, bool> m_dictBoolAttribute = new Dictionary<int, bool>();//bool值属性集

    /// <summary>
    /// The indexer assignment both inserts and overwrites, so setters never fail on a key that
    /// already exists.
    /// </summary>
    public void SetIntValue(int key, int value)
    {
        m_dictIntAttribute[key] = value;
    }

    public void SetUlongValue(int key, ulong value)
    {
        m_dictULAttribute[key] = value;
    }

    public void SetStringValue(int key, string value)
    {
        m_dictStringAttribute[key] = value;
    }

    public void SetFloatValue(int key, float value)
    {
        m_dictFloatAttribute[key] = value;
    }
    public void SetBoolValue (int key, bool value)
    {
        m_dictBoolAttribute[key] = value;
    }

    /// <summary>
    /// Unset keys read as 0 rather than throwing, so a stat that was never written looks the same
    /// as one explicitly set to 0.
    /// </summary>
    public int GetIntValue(int key)
    {
        if (m_dictIntAttribute.ContainsKey(key))
        {
            return m_dictIntAttribute[key];
        }
        return 0;
    }

    public ulong GetUlongValue(int key)
    {
        if (m_dictULAttribute.ContainsKey(key))
        {
            return m_dictULAttribute[key];
        }
        return (ulong)0;
    }

    /// <summary>
    /// Returns string.Empty, not null, for an unset key, so callers can use the result without a
    /// null check.
    /// </summary>
    public string GetStringValue(int key)
    {
        if (m_dictStringAttribute.ContainsKey(key))
        {
            return m_dictStringAttribute[key];
        }
        return string.Empty;
    }

    public float GetFloatValue(int key)
    {
        if (m_dictFloatAttribute.ContainsKey(key))
        {
            return m_dictFloatAttribute[key];
        }
        return 0.0f;
    }

    public bool GetBoolValue (int key)
    {
        // Unset keys read as false, matching the zero defaults of the other getters.
        return m_dictBoolAttribute.ContainsKey(key) ? m_dictBoolAttribute[key] : false;
    }
};//end class ActorAttribute
/// <summary> 
/// 类名：   ActorDataComp  
/// 描述：   基础角色数据类 ,
/// </summary>
public class ActorDataComp
{
    const int TYPE_BASE = 100000;
    /// <summary>
    /// Starts at 0; SetID or the ulGID setter assigns the real id, and GetID and ulGID read the
    /// same field.
    /// </summary>
    ulong m_ulGID = 0;

    ActorAttribute m_ActorAttr = new ActorAttribute();

    //基础信息
    public ActorDataComp()
    {
        m_ulGID = 0;
    }

    public ulong ulGID
    {
        get
        {
            return m_ulGID;
        }
        set { m_ulGID = value; }
    }

    public ulong GetID()
    {
        return m_ulGID;
    }

    /// <summary>
    /// The base actor reports a radius of 0; derived classes may override it.
    /// </summary>
    public virtual float Radius
    {
        get
        {
            return 0.0f;
        }
    }

    public void SetID(ulong guid)
    {
        m_ulGID = guid;
    }

    /// <summary>
    /// Level, GroupCampID, HP, MaxHP and MP all live in the shared int store under their
    /// AttributeIndex slots, so writing through SetIntValue with the same index changes the
    /// property as well.
    /// </summary>
    public int Level
    {
        get { return GetIntValue((int)AttributeIndex.Level); }
        set { SetIntValue((int)AttributeIndex.Level, value); }
    }

    /// <summary>
    /// 势力ID
    /// </summary>
    public int GroupCampID
    {
        get { return GetIntValue((int)AttributeIndex.GroupCampID); }
        set { SetIntValue((int)AttributeIndex.GroupCampID, value); }
    }

    public int HP
    {
        get { return GetIntValue((int)AttributeIndex.Hp); }
        set { SetIntValue((int)AttributeIndex.Hp, value); }
    }

    public int MaxHP
    {
        get { return GetIntValue((int)AttributeIndex.MaxHp); }
        set { SetIntValue((int)AttributeIndex.MaxHp, value); }
    }

    public int MP
    {
        get { return GetIntValue((int)AttributeIndex.MP); }
        set { SetIntValue((int)AttributeIndex.MP, value); }
    }

    public int MaxMP
    {
        get { return GetIntValue((int)AttributeIndex.MaxMp); }
        set { SetIntValue((int)AttributeIndex.MaxMp, value); }
    }

    /// <summary>
    /// Reads 0 until SetConfigID has stored an id, because missing int keys default to 0.
    /// </summary>
    public int GetConfigID()
    {
        return GetIntValue((int)AttributeIndex.ConfigID);
    }

    /// <summary>
    /// Virtual so the enemy and player subclasses can load their config rows after this base call
    /// has stored the id.
    /// </summary>
    public virtual void SetConfigID(int configID)
    {
        SetIntValue((int)AttributeIndex.ConfigID, configID);
    }

    /// <summary>
    /// These accessors forward to the single ActorAttribute instance, so unset keys give the same
    /// 0, empty or false defaults.
    /// </summary>
    public ulong GetUlongValue(int key)
    {
        return m_ActorAttr.GetUlongValue(key);
    }

    public int GetIntValue(int key)
    {
        return m_ActorAttr.GetIntValue(key);
    }

    public float GetFloatValue(int key)
    {
        return m_ActorAttr.GetFloatValue(key);
    }

    public string GetStringValue(int key)
    {
        return m_ActorAttr.GetStringValue(key);
    }

    public void SetUlongValue(int key, ulong value)
    {
        m_ActorAttr.SetUlongValue(key, value);
    }

    public void SetIntValue(int key, int value)
    {
        m_ActorAttr.SetIntValue(key, value);
    }

    public void SetStringValue(int key, string value)
    {
        m_ActorAttr.SetStringValue(key, value);
    }

    public void SetFloatValue(int key, float value)
    {
        m_ActorAttr.SetFloatValue(key, value);
    }
};//end class ActorDataComp
/// <summary>
/// 资源容器
/// </summary>
public class RefPerfabsData
{
    /// <summary>
    /// Plain holder of a path, a count and a type; the factory's m_dictRef maps int keys to these.
    /// </summary>
    public string path;
    public int num;
    public System.Type type;

    public RefPerfabsData(string name, int val, System.Type _type)
    {
        path = name;
        num = val;
        type = _type;
    }
}
/// <summary> 
/// 类名：   ActorFactory  
/// 描述：   角色制造工厂（创建加载资源）,实现IGameActorFactory接口
/// </summary>
public class ActorFactory : IInitializeable, IActorFactory
{
    /// <summary>
    /// Set by each constructor call, so Instance refers to the most recently created factory.
    /// </summary>
    public static ActorFactory Instance = null;
    public ActorFactory()
    {
        Instance = this;
    }

    /// <summary>
    /// Emptied by DoBeforeLoadScene.
    /// </summary>
    Dictionary<int, RefPerfabsData> m_dictRef = new Dictionary<int, RefPerfabsData>();//!进游戏到退出游戏，角色预制件的数量记录

    /// <summary>
    /// IInitializeable接口 方法
    /// </summary>
    public void Initialize()
    {
        RegisterEvent();
    }

    /// <summary>
    /// IInitializeable接口 方法
    /// </summary>
    public void UnInitialize()
    {
        UnRegisterEvent();
    }

    void RegisterEvent()
    {
    }

    void UnRegisterEvent()
    {
    }

    /// <summary>
    /// 场景销毁事件
    /// </summary>
    private void DoBeforeLoadScene()
    {
        // Drops every recorded prefab entry.
        m_dictRef.Clear();
    }

    public void DestroyActor(UnityEngine.GameObject go)
    {
        // Unity's Object.Destroy is deferred, so the GameObject is still present until the end of
        // the current frame.
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// 创建Hero
    /// </summary>
    /// <param name="modelID">ModelRes.xml 资源id</param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public UnityEngine.GameObject CreateHero(int modelID, string strName = "")
    {
        // Heroes pass isHero as true to InitActorComponient; the other actor kinds use the default
        // false.
        UnityEngine.GameObject go = CreateActor(modelID, strName);
        InitActorComponient(go, true);
        return go;
    }

    public UnityEngine.GameObject CreateUIHero(int modelID, string strName = "")
    {
        // The UI hero is built from the same ModelRes prefab as a playable one, and
        // InitUIComponent then strips its gameplay components.
        UnityEngine.GameObject go = CreateActor(modelID, strName);
        InitUIComponent(go);
        return go;
    }

    public void InitUIComponent(UnityEngine.GameObject go)
    {
        // Removes the body, weapons and auto-fire components if present, so the displayed copy
        // carries none of them; each removal is skipped when the component is absent.
        ComponentBody cb = go.GetComponent<ComponentBody>();
        if (cb != null) UnityEngine.Object.Destroy(cb);

        ComponentWeapons cw = go.GetComponent<ComponentWeapons>();
        if (cw != null) UnityEngine.Object.Destroy(cw);

        ComponentAutoFireOwner caw = go.GetComponent<ComponentAutoFireOwner>();
        if (caw != null) UnityEngine.Object.Destroy(caw);
    }

    /// <summary>
    /// 创建其它Role
    /// </summary>
    /// <param name="modelID">ModelRes.xml 资源id</param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public UnityEngine.GameObject CreatePlayer(int modelID, string strName = "")
    {
        UnityEngine.GameObject go = CreateActor(modelID, strName);
        InitActorComponient(go);
        return go;
    }

    /// <summary>
    /// 创建Enemy
    /// </summary>
    /// <param name="modelID">ModelRes.xml 资源id</param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public UnityEngine.GameObject CreateEnemy(int modelID, string strName = "")
    {
        // CreateActor returns null when the id has no ModelRes row or the prefab cannot be loaded,
        // and that null is passed straight back to the caller.
        UnityEngine.GameObject go = CreateActor(modelID, strName);
        if (go != null)
        {
            InitActorComponient(go);
            return go;
        }

        return null;
    }

    /// <summary>
    /// 创建Block
    /// </summary>
    /// <param name="modelID">ModelRes.xml 资源id</param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public UnityEngine.GameObject CreateSceneBlock(int modelID, string strName = "")
    {
        UnityEngine.GameObject go = CreateActor(modelID, strName);
        // Puts the block on the IgnoreRayCast layer from ObjectLayer right after creation.
        go.layer = (int)ObjectLayer.IgnoreRayCast;
        return go;
    }

    /// <summary>
    /// 创建场景转换点
    /// </summary>
    /// <param name="modelID">ModelRes.xml 资源id</param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public UnityEngine.GameObject CreateSceneSwitch(int modelID, string strName = "")
    {
        // Does not look up ModelRes: it always instantiates the same prefab from a Resources path,
        // and modelID is used only as the object's name.
        UnityEngine.GameObject go = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Switch/SceneSwitch") as UnityEngine.GameObject);
        go.name = modelID.ToString();
        // Passes two zero vectors and a unit vector to the positioning helper, placing the switch
        // at the origin.
        Utility_GameObject.SetObjectPosion(go, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Vector3.one);
        return go;
    }

    /// <summary>
    /// 创建Npc
    /// </summary>
    /// <param name="modelID">ModelRes.xml 资源id</param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public UnityEngine.GameObject CreateNpc(int modelID, string strName = "")
    {
        UnityEngine.GameObject go = CreateActor(modelID, strName);
        if (go != null)
        {
            // Only a successfully created NPC has its layer changed; a null result is returned as
            // is.
            go.layer = ObjectLayer.__PleaseReDefineTemp;
        }
        return go;
    }

    /// <summary>
    /// 创建基础的Actor
    /// </summary>
    /// <param name="modelID"></param>
    /// <returns></returns>
    UnityEngine.GameObject CreateActor(int modelID, string strName)
    {
        UnityEngine.GameObject prefab = null;

        // Looks up the model row by id in the SQLite-backed ModelRes table; an unknown id ends
        // creation here and returns null without logging.
        ModelRes res = SqliteMgr.Instance.GetTable<ModelRes>(ModelRes.tableName).Query(modelID);
        if (res == null)
        {
            return null;
        }

        string sPath = res.resPath;
        // An empty resPath skips loading, so prefab stays null and the error below is logged with
        // an empty path.
        if (sPath != string.Empty)
        {
            prefab = CreateGOByPrefabPath(sPath);
        }

        if (prefab != null)
        {
            // A non-empty strName renames the instance; with the default "" it keeps the name
            // Instantiate gave it.
            if (strName.Length > 0)
            {
                prefab.name = strName;
            }
            return prefab;
        }

        LuaInterface.Debugger.LogError("Cannot create " + sPath);
        return prefab;
    }
    /// <summary>
    /// 增加角色部件，比如动画，武器，网络状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isHero"></param>
    void InitActorComponient(UnityEngine.GameObject go, bool isHero = false)
    {
    }
    /// <summary>
    /// 实例化预制件
    /// </summary>
    /// <param name="prefabPath">预制件路径</param>
    /// <returns></returns>
    UnityEngine.Object LoadResources(string prefabPath, System.Type type)
    {
        UnityEngine.Object prefab = null;

        // Loads through UnGfx; the type argument is not passed on, and a missing asset is logged
        // as a warning and returned as null.
        prefab = UnGfx.Load(prefabPath);
        if (null == prefab)
        {
            LuaInterface.Debugger.LogWarning(string.Format("actor's prefab [{0}] not exist", prefabPath));
        }

        return prefab;
    }

    UnityEngine.GameObject CreateGOByPrefabPath(string prefabPath)
    {
        UnityEngine.Object prefab = LoadResources(prefabPath, typeof(UnityEngine.GameObject));
        if (null == prefab)
        {
            return null;
        }

        // The as cast yields null when the loaded asset is not a GameObject, and that case is
        // logged as an error before null is returned.
        UnityEngine.GameObject ptGo = UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject;

        if (null == ptGo)
        {
            LuaInterface.Debugger.LogError(string.Format("prefab [{0}] is not an Agent", prefabPath));
        }
        return ptGo;
    }

    /// <summary>
    /// Keeps the text after the last '/', then after the last '_', drops everything from the last
    /// '.', and parses the rest. For "Level/obj_12.prefab" it goes "obj_12.prefab", then
    /// "12.prefab", then "12", and returns 12.
    /// </summary>
    uint GetLevelObjectId(string path)
    {
        int position = path.LastIndexOf('/');
        // position > 0 means a separator at index 0 is left in place, so "/5" stays "/5" and fails
        // to parse.
        if (position > 0)
        {
            path = path.Substring(position + 1);
        }
        position = path.LastIndexOf('_');
        if (position > 0)
        {
            path = path.Substring(position + 1);
        }
        position = path.LastIndexOf('.');
        if (position > 0)
        {
            path = path.Substring(0, position);
        }
        uint uid = 0;
        if (path.Length > 0)
        {
            // Any parse failure, such as letters left in the text or a value above uint.MaxValue,
            // is swallowed and the method returns 0.
            try
            {
                uid = uint.Parse(path);
            }
            catch (System.Exception)
            { }
        }
        return uid;
    }
}//end class ActorFactory

/// <summary> 
/// 类名：    EnemyDataComp
/// 描述：    敌怪角色数据组件，继Agent.cs ActorDataComp类
/// </summary>
public class EnemyDataComp : ActorDataComp
{
    private EnemyAttr configAttr = null;
    private DropConfig dropAttr = null;
    private float m_fPatrolRadius;

    public EnemyDataComp()
    {
    }

    /// <summary>
    /// 设置敌怪职业ID
    /// </summary>
    /// <param name="configID"></param>
    public override void SetConfigID(int configID)
    {
        // The base call must run first so that GetConfigID inside GenTestData already returns the
        // new id.
        base.SetConfigID(configID);

        // The enemy config row is fetched by the same id and cached for GetEnemyConfigAttr and
        // GenTestData.
        configAttr = ConfigDataHelper.GetConfigDataById<EnemyAttr>(EnemyAttr.tableName, configID);

        GenTestData();
    }

    public EnemyAttr GetEnemyConfigAttr()
    {
        return configAttr;
    }

    public DropConfig GetEnemyDropAttr()
    {
        return dropAttr;
    }

    public float GetPatrolRadius() {
        m_fPatrolRadius = 2f;
        return m_fPatrolRadius;
    }

    public void SetPatrolRadius(float radius) {
        m_fPatrolRadius = radius;
    }

    /// <summary>
    /// Copies the config row into the attribute store: speeds, name, weapon id string, and HP
    /// written to both Hp and MaxHp so a new enemy starts at full health.
    /// </summary>
    void GenTestData()
    {
        int hp = configAttr.hp;

        // On a level whose difficultyId is 2, HP gets a flat +150; a config hp of 300 becomes 450
        // for both Hp and MaxHp.
        if (LevelSys.Instance.GetCurLevelAttr().difficultyId == 2)
            hp = configAttr.hp + 150;

        SetIntValue((int)AttributeIndex.Hp, hp);
        SetIntValue((int)AttributeIndex.MaxHp, hp);
        SetStringValue((int)AttributeIndex.RoleName, configAttr.name);
        // Rewrites ConfigID with the value the base call just stored, so the slot ends up
        // unchanged.
        SetIntValue((int)AttributeIndex.ConfigID, GetConfigID());
        SetFloatValue((int)AttributeIndex.RunSpeed, configAttr.runSpeed);
        SetFloatValue((int)AttributeIndex.WalkSpeed, configAttr.walkSpeed);
        SetStringValue((int)AttributeIndex.weaponids, configAttr.weaponIds);
    }
};//end class EnemyDataComp
/// <summary> 
/// 类名：   PlayerDataComp  
/// 描述：   玩家角色数据组件，继Agent.cs ActorDataComp类
/// </summary>
public class PlayerDataComp : ActorDataComp
{
    private PlayerAttr configAttr = null;

    public PlayerDataComp()
    {
    }

    /// <summary>
    /// 设置玩家职业ID
    /// </summary>
    /// <param name="configID"></param>
    public override void SetConfigID(int configID)
    {
        // Same order as the enemy version: store the id, load the PlayerAttr row, then copy its
        // values into the attribute store.
        base.SetConfigID(configID);
        configAttr = ConfigDataHelper.GetConfigDataById<PlayerAttr>(PlayerAttr.tableName, configID);

        GenTestData();
    }

    public PlayerAttr GetPlayerConfigAttr()
    {
        return configAttr;
    }


    public int GetCombat()
    {
        // Combat value is heroHp plus ten times heroDef; heroHp 500 and heroDef 20 give 500 + 200
        // = 700.
        return configAttr.heroHp * 1 + configAttr.heroDef * 10;
    }

    public int GetMaxHP()
    {
        // heroHp plus 39 per point of hpExtra; heroHp 500 and hpExtra 2 give 500 + 78 = 578. The
        // MaxHp slot written by GenTestData holds heroHp alone, not this value.
        return configAttr.heroHp + configAttr.hpExtra * 39;
    }


    void GenTestData()
    {
        // Hp and MaxHp both start at the config heroHp, so a freshly configured player is at full
        // health.
        SetIntValue((int)AttributeIndex.Hp, configAttr.heroHp);
        SetIntValue((int)AttributeIndex.MaxHp, configAttr.heroHp);
        SetStringValue((int)AttributeIndex.RoleName, configAttr.heroName);
        SetStringValue((int)AttributeIndex.ShowPicBasic, configAttr.pic);
        SetIntValue((int)AttributeIndex.ConfigID, GetConfigID());
        SetFloatValue((int)AttributeIndex.RunSpeed, configAttr.runSpeed);
        SetFloatValue((int)AttributeIndex.WalkSpeed, configAttr.walkSpeed);
    }
};//end class PlayerDataComp
/// <summary> **************************************
/// 类名：   CampRelation   单例类
/// 描述：   阵营的判断关系
/// ***************************************
/// </summary>
public class CampRelation
{
    static private CampRelation ms_instance = null;

    static public CampRelation Instance
    {
        get
        {
            // Created on first access and reused afterwards.
            if (ms_instance == null)
            {
                ms_instance = new CampRelation();
            }
            return ms_instance;
        }
    }

    static public bool IsEnemy(Agent sourceActor, Agent targetActor)
    {
        // Any pair that Agent.IsFriend does not report as friends counts as enemies.
        return !sourceActor.IsFriend(targetActor);
    }

    // 主角
    static public bool IsPlayer(Agent sourceActor, Agent targetActor)
    {
        // Only the target's layer is checked against the "Hero" layer; sourceActor is not read.
        return targetActor.gameObject.layer == LayerMask.NameToLayer("Hero");
    }

    public bool IsFriend(Agent caster, Agent hit)
    {
        return false;
    }
};
/// <summary> 
/// 类名：   GUIDGeneral    通用ID产生器
/// 描述：   产生不会重复的ID
/// </summary>
class GUIDGeneral
{
    /// <summary>
    /// Starts at 1, so the first New call hands out 1.
    /// </summary>
    static ulong g_id_general = 1;

    public static ulong New()
    {
        // Returns the current counter and then advances it, so consecutive calls give 1, 2, 3 and
        // so on.
        ulong gid = g_id_general;
        ++g_id_general;
        return gid;
    }

    public static void SetIDStart(ulong gID)
    {
        // After SetIDStart(100) the next New returns 101, so an id already in use at 100 is not
        // handed out again.
        g_id_general = gID + 1;
    }
}; //end class GUIDGeneral

/// <summary>
/// 强杀逻辑，最好包含一个角色的行为状态，攻击，攻击停止，移动，死亡，倒地，挨打，被击飞，被弹开，眩晕，加速，减速，无敌，至少控制住这些状态之间的切换
/// </summary>
public class BattleMgr
{
    private static BattleMgr ins;
    public UIBattle uiBattle; // 战斗
    AgentBlackBoard nowBlackActor; // 用于设置UiBattle的血量显示
    private AgentHuman actor;
    private AgentVehicler vehicler;
    public Dictionary<int, EnemyCloseup> BranchDic = new Dictionary<int, EnemyCloseup>();
    List<EnemyCloseup> AllBranch;
    /// <summary>
    /// Kept so that a wave set before the battle UI has loaded can still be shown once it arrives
    /// in LoadedUIBattle.
    /// </summary>
    int m_wave = 0;         /// 无尽怪物波数
    Agent boss;
    /// <summary>
    /// Remembers the last Show request, so LoadedUIBattle applies it to a UI that loads later.
    /// </summary>
    bool m_bShow = true;
    public static BattleMgr Ins
    {
        get
        {
            // Lazily created on first access; UnInit does not reset this instance, so its fields
            // persist across battles.
            if (ins == null) ins = new BattleMgr();
            return ins;
        }
    }
    public void Init()
    {
        // BranchDic is cleared first because Init fills it again below from the cached branch
        // list.
        BranchDic.Clear();
        // Each listener added here has a matching RemoveListener in UnInit, and the two lists must
        // stay in step.
        Messenger.AddListener<bool>("MSG_LEVEL_CLEARANCE", OnEndClearance);
        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.AddListener<Agent, bool>("MSG_TRIGGER_VEHICLER", TriggerVehicler);
        Messenger.AddListener<bool>("MSG_DRIVE_VEHICLER", DriveVehicler);
        Messenger.AddListener<GunData>("WEAPON_SIGHT_CHANGE", WeaponSightChange);
        Messenger.AddListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", onMsg_MSG_LEVEL_TRIGGER_DONE);
        Messenger.AddListener<Agent>("MSG_ENEMY_BORN", BossHandle);
        // Takes the first living enemy whose config marks boss == 1; later bosses arrive through
        // the MSG_ENEMY_BORN handler.
        List<Agent> allAliveEnemy = LevelSys.Instance.GetAllAliveEnemy();
        if (allAliveEnemy != null)
        {
            for (int i = 0; i < allAliveEnemy.Count; i++)
            {
                EnemyAttr ea = allAliveEnemy[i].BlackBoard.ModelData.EAttr;
                if (ea.boss == 1)
                {
                    boss = allAliveEnemy[i];
                    break;
                }
            }
        }
        // The cast assumes the hero is an AgentHuman; the binding below needs it before any
        // vehicle is entered.
        actor = (AgentHuman)LevelSys.Instance.GetHero();
        BindActor_Player();
        GetAllBranch();
        // Dictionary.Add throws if two EnemyCloseup rows share an id.
        for (int i = 0; i < AllBranch.Count; i++)
        {
            BranchDic.Add(AllBranch[i].id, AllBranch[i]);
        }
    }
    public Agent GetBoss()
    {
        // A boss that has died is forgotten here, so later calls return null until GenBoss or a
        // new MSG_ENEMY_BORN sets another.
        if (boss != null && boss.IsAlive)
        {
            return boss;
        }
        else
        {
            boss = null;
            return null;
        }
    }

    /// <summary>
    /// Rescans living enemies like Init; when none is marked as boss, it returns whatever boss
    /// already held.
    /// </summary>
    public Agent GenBoss()
    {
        List<Agent> allAliveEnemy = LevelSys.Instance.GetAllAliveEnemy();
        if (allAliveEnemy != null)
        {
            for (int i = 0; i < allAliveEnemy.Count; i++)
            {
                EnemyAttr ea = allAliveEnemy[i].BlackBoard.ModelData.EAttr;
                if (ea.boss == 1)
                {
                    boss = allAliveEnemy[i];
                    break;
                }
            }
        }
        return boss;
    }

    void BossHandle(Agent agent)
    {
        // Runs for every MSG_ENEMY_BORN message and keeps only agents whose config has boss == 1,
        // so the newest boss born replaces the earlier reference.
        EnemyAttr ea = agent.BlackBoard.ModelData.EAttr;
        if (ea.boss == 1)
        {
            boss = agent;
        }
    }

    public void UnInit()
    {
        Messenger.RemoveListener<bool>("MSG_LEVEL_CLEARANCE", OnEndClearance);
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.RemoveListener<Agent, bool>("MSG_TRIGGER_VEHICLER", TriggerVehicler);
        Messenger.RemoveListener<bool>("MSG_DRIVE_VEHICLER", DriveVehicler);
        Messenger.RemoveListener<GunData>("WEAPON_SIGHT_CHANGE", WeaponSightChange);
        Messenger.RemoveListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", onMsg_MSG_LEVEL_TRIGGER_DONE);
        Messenger.RemoveListener<Agent>("MSG_ENEMY_BORN", BossHandle);
        // Resets the wave and visibility flags and drops the UI reference so the next battle
        // starts from defaults.
        m_wave = 0;
        m_bShow = true;
        uiBattle = null;
    }

    // 绑定Human
    private void BindActor_Player()
    {
        if (uiBattle != null)
        {
            // Points the battle UI's health display at the hero and records which blackboard is
            // currently shown.
            uiBattle.SetBlackBoard(actor.BlackBoard); // set UiBattle bloodbar
            nowBlackActor = actor.BlackBoard;
        }
        // Adds a BeDriven action to the hero with IsDriven true and, when a vehicle is held, adds
        // the same action object to the vehicle after setting IsDriven to false.
        AgentActionBeDriven driven = AgentActionFactory.Create(AgentActionFactory.Type.BeDriven) as AgentActionBeDriven;
        driven.IsDriven = true;
        actor.BlackBoard.ActionAdd(driven);
        if (vehicler != null) // vehicler 对 actor 的影响
        {
            driven.IsDriven = false;
            vehicler.BlackBoard.ActionAdd(driven);
        }
    }
    // 绑定安装者
    private void BindActor_Vehicler()
    {
        if (uiBattle != null)
        {
            // Mirror of BindActor_Player: the vehicle gets the UI and IsDriven true, and the hero,
            // if present, gets the action afterwards with IsDriven false.
            nowBlackActor = vehicler.BlackBoard;
            uiBattle.SetBlackBoard(vehicler.BlackBoard);
        }
        AgentActionBeDriven driven = AgentActionFactory.Create(AgentActionFactory.Type.BeDriven) as AgentActionBeDriven;
        driven.IsDriven = true;
        vehicler.BlackBoard.ActionAdd(driven);
        if (actor != null) // vehicler 对 actor 的影响
        {
            driven.IsDriven = false;
            actor.BlackBoard.ActionAdd(driven);
        }
    }

    // 驱使载体
    private void DriveVehicler(bool isDrive)
    {
        if (isDrive) // drive the vehicler
        {
            // Entering: control is bound to the vehicle first, then the hero is moved onto it,
            // parented to it and hidden, and camera and current owner switch to the vehicle.
            BindActor_Vehicler();
            actor.transform.position = vehicler.transform.position;
            actor.transform.SetParent(vehicler.transform);
            actor.gameObject.SetActive(false);
            GameCamera.Instance.FollowTarget(vehicler.GameObject);
            LevelSys.Instance.SetCurOwner(vehicler);
        }
        else // exit the vehicler
        {
            // Leaving: the hero is unparented and re-enabled, then lifted 3 units above its
            // position so it reappears above the vehicle.
            actor.transform.SetParent(null);
            actor.gameObject.SetActive(true);
            actor.Transform.position = actor.Transform.position + Vector3.up * 3;
            BindActor_Player();
            GameCamera.Instance.FollowTarget(actor.GameObject);
            LevelSys.Instance.SetCurOwner(actor);
        }
        // Runs for both directions and assumes the battle UI has already loaded.
        uiBattle.UIfresh(isDrive);
    }

    // 进出触发器
    private void TriggerVehicler(Agent obj, bool isClosed)
    {
        // isClosed true shows the enter button, hides the exit button, keeps the vehicle for
        // DriveVehicler and fires the enter callback if one is set; false hides both buttons and
        // forgets the vehicle.
        if (isClosed)
        {
            uiBattle.ShowEnterVehiclerBtn(isClosed);
            uiBattle.ShowExitVehiclerBtn(!isClosed);
            vehicler = (AgentVehicler)obj;
            if (EnterVehiclerAction.enterVehiclerCall != null) EnterVehiclerAction.enterVehiclerCall();
        }
        else
        {
            uiBattle.ShowEnterVehiclerBtn(isClosed);
            uiBattle.ShowExitVehiclerBtn(isClosed);
            vehicler = null;
        }
    }

    // 玩家重生
    private void OnPlayerRelive(Agent player)
    {
        uiBattle.Show(true);
    }

    private void OnEndClearance(bool bSucc)
    {
        // Hides the battle UI on level clearance; the bool result is not used.
        if (uiBattle != null) uiBattle.Show(false);
    }

    public UILabel GetCountTimeLabel()
    {
        return uiBattle.timeCount.GetTimeLabel();
    }

    public void SetEndlessWave(int wave)
    {
        m_wave = wave;
    }

    public void LoadUI()
    {
        // Loading completes through the LoadedUIBattle callback, which is where uiBattle becomes
        // non-null.
        UIManager.Instance.LoadUI("UI/Prefab/Battle", LoadedUIBattle);
    }

    private void LoadedUIBattle(UIBase uibase)
    {
        if(uibase!=null)
        {
            uiBattle = uibase as UIBattle;
            // Applies state recorded before the UI existed: the Show flag, the hero's blackboard
            // and a pending endless wave.
            uiBattle.Show(m_bShow);

            if (actor != null)
            {
                uiBattle.SetBlackBoard(actor.BlackBoard);
            }

            if (m_wave > 0)
            {
                ShowWaveHint(m_wave);
            }

            // Broadcast only after the UI is ready, so listeners can rely on uiBattle being set.
            Messenger.Broadcast("MSG_BATTLEUI_INITED");            
            Messenger.Broadcast<string>("MSG_LOAD_BATTLE_FINISH", "MSG_LOAD_BATTLE_FINISH");
        }
    }

    public void Close()
    {
        if (uiBattle != null)
        {
            // Closes the UI and clears the reference, so methods that check uiBattle become no-ops
            // until the next LoadUI.
            uiBattle.Close(0);
            uiBattle = null;
        }
    }

    public void Show(bool bShow)
    {
        // The flag is stored even when the UI is not loaded yet, and LoadedUIBattle applies it
        // later.
        m_bShow = bShow;

        if (uiBattle != null)
        {
            uiBattle.Show(bShow);
        }
    }

    public void ShowSetting()
    {
        UISettingMgr.Instance.LoadUI();
    }

    public AgentBlackBoard GetNowBlackActor()
    {
        return nowBlackActor;
    }

    public void CloseWeaponSelection()
    {
        uiBattle.Weapon_Selection.gameObject.SetActive(false);
    }

    public GameObject GetNPCTip()
    {
        // Looks children up by fixed paths under the battle UI; these helpers expect the UI to be
        // loaded.
        return uiBattle.transform.Find("TargetPanel/tip").gameObject;
    }

    /// <summary>
    /// 读条
    /// </summary>
    /// <returns></returns>
    public GameObject GetReadline()
    {
        return uiBattle.transform.Find("NormalEffect/loading_bar").gameObject;
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    public GameObject GetCountDown()
    {
        return uiBattle.transform.Find("DefendEffect/defend").gameObject;
    }


    //Callbacks 
    // 切换武器
    public void WeaponSightChange(GunData gundata)
    {
        uiBattle.Sight.DectSightType(gundata);
    }

    public List<EnemyCloseup> GetAllBranch()
    {
        // The query runs once, and later calls, including Init in a later battle, reuse the cached
        // list.
        if (AllBranch != null)
        {
            return AllBranch;
        }
        string str = "select * from " + EnemyCloseup.tableName;
        AllBranch = ConfigDataHelper.Query<EnemyCloseup>(str);
        return AllBranch;
    }

    /// <summary>
    /// 将PVP相关的提示面板全部隐藏
    /// </summary>
    public void ShowPVPPanel()
    {
        if (uiBattle != null)
        {
            // Hides the task panel and the timer background and disables the HUD root component;
            // nothing here shows them again.
            uiBattle.transform.Find("task").gameObject.SetActive(false);
            uiBattle.transform.Find("sprite_timeBG").gameObject.SetActive(false);
            uiBattle.HUDRoot.GetComponent<UIHUDRoot>().enabled = false;
        }

    }

    /// <summary>
    /// 防守倒计时
    /// </summary>
    /// <returns></returns>
    public UILabel GetDenfendCount()
    {
        return uiBattle.transform.Find("DefendEffect/countDown").GetComponent<UILabel>();
    }

    /// <summary>
    /// PVP死亡时处理打开武器和停用输入
    /// </summary>
    /// <param name="death"></param>
    public void ProccessPVPReborn(bool death)
    {
        if (uiBattle != null)
        {
            // The death flag is passed straight to SetActive, so true enables the input, status
            // and joystick widgets and false disables them.
            uiBattle.objInputWidget.SetActive(death);
            uiBattle.PlayerStatus.gameObject.SetActive(death);
            uiBattle.RockerMove.gameObject.SetActive(death);
            // The fire button is toggled only when the EnableAutoFire cvar is false; the cvar
            // defaults to true when unset.
            if(!CVar.GetSafeCvar("EnableAutoFire", true).Boolean)       /// 如果不是自动开火的模式，就加
            {
                uiBattle.BtnFire.gameObject.SetActive(death);
            }
        }
    }


    /// <summary>
    /// 在某个关卡怪物左右时洗显示下一波怪
    /// </summary>
    /// <param name="wave"></param>
    public void ShowWaveHint(int wave)
    {
        if (uiBattle == null)
            return;

        // Sets the hint number and activates the hint, then writes the ordinal wave text from
        // ConstStringTable.
        uiBattle.EndlessHint.GetComponentInChildren<UILabel>().text = wave.ToString();
        uiBattle.EndlessHint.SetActive(true);

        uiBattle.endlessWave.text = "第" + ConstStringTable.GetNumIntern(wave) + "波";

        // Resetting before PlayForward restarts the fade from its start even if a previous hint is
        // still playing.
        uiBattle.EndlessHint.GetComponent<TweenAlpha>().ResetToBeginning();
        uiBattle.EndlessHint.GetComponent<TweenAlpha>().PlayForward();
    }



    void onMsg_MSG_LEVEL_TRIGGER_DONE(int nGroupID, int nFlockID, int nTriggerCount)
    {
        // Levels whose showWaveTips is 0 never show the hint.
        if (LevelSys.Instance.GetCurLevelAttr().showWaveTips == 0)
            return;

        if (uiBattle != null)
        {
            // Flock ids are shown one-based: nFlockID 0 displays wave 1.
            ShowWaveHint(nFlockID + 1);
        }
    }

    public void AddItemToWeaponList(GunData data)
    {
        if (uiBattle)
        {
            // Adds the weapon to the UI list and then updates the sight for it through the same
            // path as the weapon-change message.
            uiBattle.AddItemToWeaponList(data);
            WeaponSightChange(data);
        }
    }
}

/// <summary>
/// Restarts objEffect whenever an MSG_ENDLESS_ENEMY_BIRTH message names a position listed in
/// strBirthPos; it subscribes in Awake and unsubscribes in OnDestroy.
/// </summary>
public class EndlessBirthPos : MonoBehaviour {

    /// <summary>
    /// 出生点
    /// </summary>
    public string strBirthPos;

    public GameObject objEffect;

    List<int> bitrhPos = new List<int>();

    public void Awake()
    {
        // strBirthPos is parsed once here, so changing it afterwards has no effect on which
        // positions respond.
        bitrhPos = Utility.Str2IntList(strBirthPos);
        Messenger.AddListener<int>("MSG_ENDLESS_ENEMY_BIRTH", onMSG_ENDLESS_ENEMY_BIRTH);
    }

    public void OnDestroy()
    {
        Messenger.RemoveListener<int>("MSG_ENDLESS_ENEMY_BIRTH", onMSG_ENDLESS_ENEMY_BIRTH);
        objEffect = null;
    }

    void onMSG_ENDLESS_ENEMY_BIRTH(int birthPos)
    {
        int index = bitrhPos.IndexOf(birthPos);
        // Ignores positions not in the list and does nothing when no effect object is assigned.
        if(index >= 0 && objEffect != null)
        {
            // Turning the effect off and on again restarts it from the beginning even if it was
            // still active.
            objEffect.SetActive(false);
            objEffect.SetActive(true);
        }
    }
}
