/*
 * Builds per-role attributes for players and enemies from config tables, with starting guns and a
 * parsed skill sequence, and tracks the player's experience and level. Create keeps separate
 * player and enemy caches keyed by role id and runs the private constructor only on a miss, so
 * later calls for that id share one object; Clone hands out a copy with its own attribute rows and
 * weapon list. Each loaded skill goes through SkillData.Parse, which reads its raise condition
 * once. ExpLevelMgr is a lazily built singleton that loads exp and level from local storage and
 * saves them from its set and add methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 游戏角色属性
/// </summary>
[SerializeField]
public class RoleAttr : ICloneable
{
    /// <summary>
    /// Chooses which of pAttr and eAttr the constructor fills; the other stays null, and MaxHP
    /// reads by the same flag.
    /// </summary>
    private bool            isPlayer;//玩家标志
    private PlayerAttr      pAttr;//角色属性
    private EnemyAttr       eAttr;//敌人属性

    [NonSerialized]
    public List<GunData> defaultWeapons = new List<GunData>();//初始武器
    [NonSerialized]
    public Dictionary<int, SkillData> defaultSkills = new Dictionary<int, SkillData>();//角色动作列表
    [NonSerialized]
    public List<int>    skillSeqs = new List<int>();//技能序列
    [NonSerialized]
    public List<float>  delaySeqs = new List<float>();//延时序列

    private RoleAttr(int roleId, bool isPlayer)
    {        
        this.isPlayer = isPlayer;
          

        int skillSeq = 0;
        //属性初始化
        if (isPlayer)
        {
            pAttr = ConfigDataHelper.GetConfigDataById<PlayerAttr>(PlayerAttr.tableName, roleId);
            skillSeq = pAttr.skillSeq;
        }
        else
        {
            eAttr = ConfigDataHelper.GetConfigDataById<EnemyAttr>(EnemyAttr.tableName, roleId);
            skillSeq = eAttr.skillSeq;
        }

        //武器初始化
        if (isPlayer)
        {
            GunData gunData = new GunData();
            // The player's gun copies equipped slot 0 at construction time; since Create caches by
            // id, it reflects what was equipped when that id was first created.
            int weapon1 = (int)GunMgr.Instance.GetEquipWeaponByIndex(0).WeaponID;
            int weaponLv = (int)GunMgr.Instance.GetEquipWeaponByIndex(0).WeaponLv;
            int quality = (int)GunMgr.Instance.GetEquipWeaponByIndex(0).WeaponQuality;
            int qualityGrade = (int)GunMgr.Instance.GetEquipWeaponByIndex(0).WeaponQualityGrade;
            gunData.Init(weapon1, weaponLv, quality, qualityGrade);
            defaultWeapons.Add(gunData);
        }
        else
        {
            // Each enemy entry splits into quality = id / 1000 and weapon id = id % 1000, so
            // 1101001 gives 1101 and 1; int.TryParse writes 0 for an entry that fails to parse,
            // which gives 0 and 0.
            string[] w = eAttr.weaponIds.Split(',');
            for (int i = 0; i < w.Length; i++)
            {
                int wID = 1101001;
                int.TryParse(w[i], out wID);
                int quility = (wID / 1000);
                int weaponID = wID % 1000;
                GunData gun = new GunData();
                gun.EnemyInit(quility, weaponID);
                defaultWeapons.Add(gun);
            }
        }

        // A zero sequence id leaves all three skill lists empty.
        if (skillSeq == 0)
        {
            return;
        }

        // The sequence row holds three comma lists: skills, seq and delay; entries that fail to
        // parse are skipped in each.
        SkillSeq skillseq = ConfigDataHelper.GetConfigDataById<SkillSeq>(SkillSeq.tableName, skillSeq);
        if (skillseq != null)
        {
            string[] skArr = skillseq.skills.Split(',');
            int skillID;
            SkillData skillItem;
            for (int i = 0; i < skArr.Length; i++)
            {
                skillID = 0;
                if (int.TryParse(skArr[i], out skillID))
                {
                    skillItem = ConfigDataHelper.GetConfigDataById<SkillData>(SkillItem.tableName, skillID);
                    if (skillItem != null)
                    {
                        skillItem.Parse();
                        // Dictionary.Add throws if the same skill id appears twice in the list.
                        defaultSkills.Add(skillID, skillItem);
                    }
                    else
                    {
                        LuaInterface.Debugger.Log("Get SkillData is NULL !");
                    }
                }
            }

            string[] seq = skillseq.seq.Split(',');
            int sq;
            for (int i = 0; i < seq.Length; i++)
            {
                sq = 0;
                if (int.TryParse(seq[i], out sq))
                {
                    skillSeqs.Add(sq);
                }
            }

            // An empty delay becomes "0" on the config row itself, so delaySeqs then holds a
            // single 0.
            if (string.IsNullOrEmpty(skillseq.delay))
            {
                skillseq.delay = "0";
            }

            string[] delay = skillseq.delay.Split(',');
            float delayTim;
            for (int i = 0; i < delay.Length; i++)
            {
                delayTim = 0;
                if (float.TryParse(delay[i], out delayTim))
                {
                    delaySeqs.Add(delayTim);
                }
            }
        }
    }

    /// <summary>
    /// 角色缓存表格
    /// </summary>
    private static Dictionary<int, RoleAttr> pAttrs = new Dictionary<int, RoleAttr>();
    /// <summary>
    /// Separate caches let a player and an enemy share a numeric id without colliding.
    /// </summary>
    private static Dictionary<int, RoleAttr> eAttrs = new Dictionary<int, RoleAttr>();
    /// <summary>
    /// 根据Id加载对应的角色属性
    /// </summary>
    public static RoleAttr Create(int roleId, bool isPlayer)
    {
        if (isPlayer)
        {
            RoleAttr attr = null;
            if (!pAttrs.TryGetValue(roleId, out attr))
            {
                attr = new RoleAttr(roleId, isPlayer);
                pAttrs[roleId] = attr;
            }
            return attr;
        }
        else
        {
            RoleAttr attr = null;
            if (!eAttrs.TryGetValue(roleId, out attr))
            {
                attr = new RoleAttr(roleId, isPlayer);
                eAttrs[roleId] = attr;
            }
            return attr;
        }
    }

    /// <summary>
    /// Uses fixed ids 100000 and 200000 and the same caches as Create, so it returns the object
    /// Create would return for those ids.
    /// </summary>
    public static RoleAttr CreateTest(bool isPlayer)
    {
        if (isPlayer)
        {
            int roleId = 100000;
            RoleAttr attr = null;
            if (!pAttrs.TryGetValue(roleId, out attr))
            {
                attr = new RoleAttr(roleId, isPlayer);
                pAttrs[roleId] = attr;
            }
            return attr;
        }
        else
        {
            int roleId = 200000;
            RoleAttr attr = null;
            if (!eAttrs.TryGetValue(roleId, out attr))
            {
                attr = new RoleAttr(roleId, isPlayer);
                eAttrs[roleId] = attr;
            }
            return attr;
        }
    }

    public EnemyAttr EAttr
    {
        get
        {
            return eAttr;
        }
    }

    public PlayerAttr PAttr
    {
        get
        {
            return pAttr;
        }
    }

    public int MaxHP
    {
        get
        {
            if (isPlayer)
            {
                return pAttr.heroHp;
            }
            else
            {
                return eAttr.hp;
            }
        }
    }

    /// <summary>
    /// MemberwiseClone copies every field by reference; this replaces the attribute rows with
    /// clones and the weapon list with a new list of the same GunData objects, while defaultSkills,
    /// skillSeqs and delaySeqs stay shared with the original.
    /// </summary>
    public object Clone()
    {
        //浅拷贝
        RoleAttr data = this.MemberwiseClone() as RoleAttr;
        if (data.pAttr != null)
        {
            data.pAttr = data.pAttr.Clone() as PlayerAttr;
        }
        if (data.eAttr != null)
        {
            data.eAttr = data.eAttr.Clone() as EnemyAttr;
        }
        var list = new List<GunData>();
        list.AddRange(data.defaultWeapons); // 浅拷貝
        data.defaultWeapons = list;
        return data;
    }
}

/// <summary>
/// 技能数据
/// </summary>
public class SkillData : SkillItem
{
    /// <summary>
    /// Parsed form of raiseCondition, filled by Parse.
    /// </summary>
    public struct RaiseCondition
    {
        /// <summary>
        /// 类型
        /// </summary>
        public ERaiseCondition eRType;
        /// <summary>
        /// 数值比较方式
        /// </summary>
        public ECompareType eCType;
        /// <summary>
        /// 数值百分比
        /// </summary>
        public float value;
    }

    public Boolean isParse = false;
    public RaiseCondition RCond;
    /// <summary>
    /// 内部数据解析
    /// </summary>
    public void Parse()
    {
        // isParse makes Parse run once per object, so repeated calls keep the first result.
        if (isParse == true) return;

        string cond = base.raiseCondition;
        RCond.eRType = ERaiseCondition.NONE;

        if (!string.IsNullOrEmpty(cond))
        {
            string[] arrs = base.raiseCondition.Split(',');
            // Expects "type,<op><number>": "2,<30" gives type 2, Smaller and 30; an unknown
            // operator leaves ctype 0, and other shapes keep NONE.
            if (arrs.Length == 2)
            {
                int type = 0;
                int.TryParse(arrs[0], out type);

                int ctype = 0;
                if ('>' == arrs[1][0])
                {
                    ctype = (int)ECompareType.Bigger;
                }
                else if ('<' == arrs[1][0])
                {
                    ctype = (int)ECompareType.Smaller;
                }
                else if ('=' == arrs[1][0])
                {
                    ctype = (int)ECompareType.Equal;
                }
                float value = 0;
                // Substring(1) drops the operator; a number that fails to parse gives 0.
                float.TryParse(arrs[1].Substring(1), out value);

                RCond.eRType = (ERaiseCondition)type;
                RCond.eCType = (ECompareType)ctype;
                RCond.value = value;
            }
        }
        isParse = true;
    }

}
//经验，等级
public class ExpLevelMgr 
{
    private static ExpLevelMgr m_Instance;
    public ExpLevelMgr() { }
    /// <summary>
    /// Built and loaded from storage on first access.
    /// </summary>
    public static ExpLevelMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ExpLevelMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    StorageModel LocalExpModel;//本地存档经验数据
    StorageModel LocalLevelModel;//本地存档玩家等级数据

    public ObscuredFloat Exp;//玩家经验值
    public ObscuredFloat heroLevel;//玩家等级
    public ObscuredFloat heroPreLevel;//玩家升级前等级（用来与当前等级作比较）

    public void Init()
    {
        LocalExpModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_EXP);
        LocalLevelModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_EXPLevel);
        // Missing saves start exp at 0 and level at 1.
        Exp = !string.IsNullOrEmpty(LocalExpModel.SaveValue) ? float.Parse(LocalExpModel.SaveValue) : 0;
        heroLevel = !string.IsNullOrEmpty(LocalLevelModel.SaveValue) ? float.Parse(LocalLevelModel.SaveValue) : 1;
        heroPreLevel = heroLevel;
    }
    public int GetExp() 
    {
        // Converts through the string form of the obscured value.
        return int.Parse(Exp.ToString());
    }
    public int GetLevel() 
    {
        return int.Parse(heroLevel.ToString());
    }
    /// <summary>
    /// Reads the ExpConfig row whose id equals the current level, and returns int.MaxValue when
    /// that row is missing or its exp is not positive, so such a level is never reached by
    /// comparison.
    /// </summary>
    public int GetNextExp()
    {
        string sql = string.Format("select * from {0} where id = {1}  ", ExpConfig.tableName, int.Parse(heroLevel.ToString()));
        var config = ConfigDataHelper.Query<ExpConfig>(sql);

        if (config != null && config.Count > 0)
        {
            if (config[0].exp > 0)
            {
                return config[0].exp;
            }
            else
            {
                return int.MaxValue;
            }

        }
        else
        {
            return int.MaxValue;
        }
    }
    public void SetExp(int exp) 
    {
        Exp = exp;   
         
        LocalExpModel.SaveValue = exp.ToString();
        LocalExpModel.Save();
    }
    public void SetLevel(int level) 
    {
        heroLevel = level;
        
        LocalLevelModel.SaveValue = level.ToString();
        LocalLevelModel.Save();
    }
    public void AddExp(int addExp) 
    {
        string sql = string.Format("select * from {0} where id = {1}  ", ExpConfig.tableName, int.Parse(heroLevel.ToString()));
        var config = ConfigDataHelper.Query<ExpConfig>(sql);

        if (config != null && config.Count > 0)
        {
            ExpConfig selectedItem = config[0];
            Exp = (float)Exp + addExp;
            //每一次增加经验后，都存下当前角色等级，用于与增加经验后的等级作比较
            SetPreLevel(heroLevel);

            // Uses the current level's threshold: at level 3 with threshold 100 and Exp 90, adding
            // 30 makes 120, so Exp becomes 20, the level becomes 4 and a level message goes out.
            // At most one level is gained per call, and any surplus stays in Exp.
            if (selectedItem != null && selectedItem.exp > 0 && int.Parse(Exp.ToString()) >= selectedItem.exp)
            {
                Exp = (float)Exp - selectedItem.exp;
                AddLevel(1);
                Messenger.Broadcast<int>("MSG_UPDATA_LEVEL", GetLevel());
            }

            LocalExpModel.SaveValue = Exp.ToString();
            LocalExpModel.Save();
        }

        // The exp message is sent even when no config row was found.
        Messenger.Broadcast<int>("MSG_UPDATA_EXP", int.Parse(Exp.ToString()));
    }
    public void AddLevel(int addLevel) 
    {
        heroLevel = (float)heroLevel + addLevel;

        LocalLevelModel.SaveValue = heroLevel.ToString();
        LocalLevelModel.Save();
    }
    public void SetPreLevel(ObscuredFloat level)
    {
        heroPreLevel = level;
    }

    public void GameInitHerpLevel() 
    {
        // Always broadcasts level 1, whatever heroLevel holds.
        Messenger.Broadcast<int>("MSG_UPDATA_LEVEL",1);
    }
}
