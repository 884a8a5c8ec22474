/*
 * Keeps the player's guns in three dictionaries built from config tables and locally stored
 * records. Buying, compounding, equipping, upgrading and advancing are applied to both memory and
 * storage. The first Instance access runs Init, which must fill AllPlayerGun before GunBag and
 * GunBag before EquipGun, because each step looks up the one before it. Bag entries are the same
 * GunData objects held in AllPlayerGun, so changing a bag gun also changes its catalogue entry.
 * Each change writes LocalModel first, then re-runs GunData.Init and, in most cases, broadcasts a
 * message for listeners.
 */
using System.Collections.Generic;

public class GunMgr
{
    /// <summary>
    /// These values are compared with WeaponConfig.weaponType, the key of EquipGun, through an int
    /// cast in GetEquipGunByType and GetTotalGunByType.
    /// </summary>
    public enum GunType
    {
        Regula = 1,
        Gravity = 2,
        Experiment = 3,
        Skill = 4,
    }

    #region 静态实例

    static GunMgr m_Instance;

    /// <summary>
    /// Created lazily, and the first access also runs Init, so config tables and local storage must
    /// be ready by then.
    /// </summary>
    public static GunMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GunMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    #endregion

    /// <summary>
    /// Stored gun records, each read here for UniqueID, WeaponID, Level, Quality, QualityGrade and
    /// the State flag that marks it equipped. AllPlayerGun below is keyed by weapon id, GunBag by
    /// UniqueID and EquipGun by weaponType.
    /// </summary>
    StorageGunModel LocalModel;
    //库中拥有的枪
    public Dictionary<int, GunData> AllPlayerGun;
    //背包中枪
    public Dictionary<int, GunData> GunBag;
    //装备中枪
    public Dictionary<int, GunData> EquipGun;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
        LocalModel = LocalStorageMgr.Instance.GetLocalData<StorageGunModel>(GoodsFactory.Types.TFire_Gun);
        InitAllGun();
        InitGunBag();
        InitEquipGun();
    }

    //初始化库中枪
    public void InitAllGun()
    {
        // Catalogue of every weapon listed in the WeaponInitial table, keyed by weapon id;
        // repeated ids in that table are skipped by the ContainsKey check.
        AllPlayerGun = new Dictionary<int, GunData>();
        string sql = "select * from " + WeaponInitial.tableName;
        List<WeaponInitial> weaponIds = ConfigDataHelper.Query<WeaponInitial>(sql);
        for (int i = 0, count = weaponIds.Count; i < count; i++)
        {
            if (!AllPlayerGun.ContainsKey(weaponIds[i].weaponId))
            {
                WeaponConfig config = ConfigDataHelper.GetConfigDataById<WeaponConfig>(WeaponConfig.tableName, weaponIds[i].weaponId);
                GunData gunData = new GunData();
                // Catalogue entries start at level 1, with weaponOrder and weaponQuality in the
                // argument positions that stored records fill with Quality and QualityGrade.
                gunData.Init(config.id, 1, config.weaponOrder, config.weaponQuality);
                AllPlayerGun.Add(config.id, gunData);
            }
        }
    }
    //初始化背包中枪
    public void InitGunBag()
    {
        // Rebuilt from scratch on each call. Records whose WeaponID has no catalogue entry are
        // left out, and a repeated UniqueID keeps only its first record.
        GunBag = new Dictionary<int, GunData>();
        for (int i = 0, count = LocalModel.Datas.Count; i < count; i++)
        {
            if (!GunBag.ContainsKey(LocalModel.Datas[i].UniqueID))
            {
                GunData gunData = null;
                if (AllPlayerGun.TryGetValue(LocalModel.Datas[i].WeaponID, out gunData))
                {
                    StorageGunData storeData = LocalModel.Datas[i];
                    // The catalogue object itself is stamped with the stored UniqueID and stats
                    // and then placed in the bag, so AllPlayerGun and GunBag share it.
                    gunData.UniqueID = storeData.UniqueID;
                    gunData.Init(storeData.WeaponID, storeData.Level, storeData.Quality, storeData.QualityGrade);
                    GunBag.Add(LocalModel.Datas[i].UniqueID, gunData);
                }
            }
        }
    }
    //初始化装备中枪
    public void InitEquipGun()
    {
        // Relies on every record with State set being in GunBag, since the indexer throws
        // KeyNotFoundException otherwise. It also relies on at most one such record per
        // weaponType, since Add throws on a repeated key.
        EquipGun = new Dictionary<int, GunData>();
        for (int i = 0, count = LocalModel.Datas.Count; i < count; i++)
        {
            if (LocalModel.Datas[i].State)
            {
                GunData gun = GunBag[LocalModel.Datas[i].UniqueID];
                EquipGun.Add(gun.WeaponConfig.weaponType, gun);
            }
        }
    }

    /// <summary>
    /// Returns the equipped gun at position idx in the dictionary's enumeration order, or null when
    /// idx is outside 0 to Count-1. Example with three equipped guns and idx 2: the loop passes the
    /// first and second values while index rises to 2, then stops on the third and returns it.
    /// </summary>
    public GunData GetEquipWeaponByIndex(int idx)
    {
        if (idx < 0 || idx >= EquipGun.Count)
            return null;

        int index = 0;
        GunData data = null;

        Dictionary<int, GunData>.Enumerator iter = EquipGun.GetEnumerator();
        while(iter.MoveNext())
        {
            data = iter.Current.Value;
            if(index >= idx)
                break;
            index++;
        }
        if (index != idx)
            return null;

        return data;
    }

     //是否拥有此武器
     public bool HaveGun(int weaponID)
     {
         // Linear scan of the bag by WeaponID; AddGun uses it to refuse a second copy of a weapon
         // already owned.
         Dictionary<int, GunData>.Enumerator iter = GunBag.GetEnumerator();
         while (iter.MoveNext())
         {
             if (iter.Current.Value.WeaponID == weaponID)
             {
                 return true;
             }
         }
         return false;
     }

     //根据武器ID获取武器
    public GunData GetGunByWeaponID(int weaponID)
    {
        // Returns the first bag gun with this WeaponID, or null when none is owned; GetGunById
        // below reads the catalogue instead and also finds unowned weapons.
        Dictionary<int, GunData>.Enumerator iter = GunBag.GetEnumerator();
        while (iter.MoveNext())
        {
            KeyValuePair<int, GunData> data = iter.Current;
            if (data.Value.WeaponID == weaponID)
            {
                return iter.Current.Value;
            }
        }
        return null;
    }
    //根据武器ID获取武器
    public GunData GetGunById(int weaponID)
    {
        // Null for ids missing from the WeaponInitial catalogue.
        if (AllPlayerGun.ContainsKey(weaponID))
        {
            return AllPlayerGun[weaponID];
        }
        return null;
    }


    /// <summary>
    /// 购入武器后新增武器
    /// </summary>
    /// <param name="weaponID">武器ID</param>
    public GunData AddGun(int weaponID,int level,int quality,int qualityGrade)
    {
        // Only one bag copy per weapon id is kept; a repeat is logged and null is returned.
        if (!HaveGun(weaponID))
        {
            // Persists first; the code below treats the last element of LocalModel.Datas as the
            // record just added and copies its UniqueID and stats into the gun.
            LocalModel.AddLocalData(weaponID, level, quality, qualityGrade);
            GunData gunData = null;
            if (AllPlayerGun.TryGetValue(weaponID, out gunData))
            {
                // CompoundGun sets changeType to Combinegun before calling here, so guns made from
                // pieces skip the purchase statistics and the buy counter.
                if (DataStatistics.changeType != ChangeType.Combinegun)
                {
                    int levelFrom = 0;
                    // levelFrom stays 0 when no normal level is unlocked; otherwise it is the id
                    // of the highest unlocked one.
                    if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
                    {
                        levelFrom = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
                    }
                    // GunBag.Count is read before the new gun is added, so it is the number owned
                    // before this purchase.
                    DataStatistics.StatisticsBuyGun(gunData.WeaponConfig.weaponName, levelFrom, GunBag.Count);
                    GuideRecordMgr.Instance.AddBuyGunTimes(1);
                }
                StorageGunData storeData = LocalModel.Datas[LocalModel.Datas.Count - 1];
                gunData.UniqueID = storeData.UniqueID;
                gunData.Init(storeData.WeaponID, storeData.Level, storeData.Quality, storeData.QualityGrade);
                GunBag.Add(storeData.UniqueID, gunData);
                Messenger.Broadcast<GunData>("MSG_BUY_WEAPON", gunData);
            }
            return gunData;
        }
        else
        {
            LuaInterface.Debugger.Log("已经拥有重复的枪械:" + weaponID);
            return null;
        }
    }
    //更换装备的枪械并重新初始化 之前装备的相同类型的枪械会取消装备 选择新的枪械
    public void ReplaceGun(int uniqueID)
    {
        // The dictionary indexer throws KeyNotFoundException for a uniqueID not in the bag.
        GunData gun = GunBag[uniqueID];
        if (gun != null)
        {
            // One gun is held per weaponType: a gun already in that slot is stored as unequipped
            // before the slot is overwritten, then the new gun is stored as equipped.
            if (EquipGun.ContainsKey(gun.WeaponConfig.weaponType))
            {
                //取消之前装备的枪械
                LocalModel.SetLocalData(EquipGun[gun.WeaponConfig.weaponType].UniqueID, false); 
                //将新的枪械升为当前装备的枪械
                EquipGun[gun.WeaponConfig.weaponType] = gun; 
                //设置新的装备数据
                LocalModel.SetLocalData(uniqueID, true); 
            }
            else
            {
                EquipGun.Add(gun.WeaponConfig.weaponType, gun);
                LocalModel.SetLocalData(uniqueID, true);
            } 
        }
    }
    //升级枪械
    public void UpgradeGun(int uniqueID)
    {
        // Adds exactly one level; the max-level and gold checks live in CanUpgradeGun, not here.
        if (GunBag.ContainsKey(uniqueID))
        {
            GunData gun = GunBag[uniqueID];
            DataStatistics.StatisticsStrengthGun(gun.WeaponConfig.weaponName, gun.WeaponLv + 1 , StrenghtType.Normal);
            GuideRecordMgr.Instance.AddStrenghtTimes(1);
            // Storage gets the new level before GunData.Init recomputes the in-memory gun. The
            // broadcast's first argument is 1 for level changes and 2 in the grade methods, and
            // its last is the step count.
            LocalModel.SetLocalData(uniqueID, gun.WeaponLv + 1, gun.WeaponQuality, gun.WeaponQualityGrade);
            gun.Init(gun.WeaponID, gun.WeaponLv + 1, gun.WeaponQuality, gun.WeaponQualityGrade);
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 1, gun, 1);
        }
    }
    //升级枪械到最大
    public void UpgradeGunToMax(int uniqueID)
    {
        if (GunBag.ContainsKey(uniqueID))
        {
            GunData gun = GunBag[uniqueID];
            DataStatistics.StatisticsStrengthGun(gun.WeaponConfig.weaponName, gun.WeaponMaxLv, StrenghtType.OneKeyRmb);
            GuideRecordMgr.Instance.AddStrenghtTimes(1);
            LocalModel.SetLocalData(uniqueID, gun.WeaponMaxLv, gun.WeaponQuality, gun.WeaponQualityGrade);
            // The step count is computed before Init, while WeaponLv still holds the old level: a
            // gun at level 12 sends 40 - 12 = 28.
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 1, gun, 40 - gun.WeaponLv);
            gun.Init(gun.WeaponID, gun.WeaponMaxLv, gun.WeaponQuality, gun.WeaponQualityGrade);
        }
    }
    //合成枪械
    public bool CompoundGun(int weaponID)
    {
        GunData gun = null;
        // Works only for catalogue weapons whose weaponPieces cost can be paid. The pieces are
        // spent, and the statistics fields are set before AddGun so it sees Combinegun. The gun is
        // then added at level 1 with its configured order and quality.
        if (AllPlayerGun.TryGetValue(weaponID, out gun))
        {
            if (GoodsFactory.CanCostGoods(gun.WeaponConfig.weaponPieces))
            {
                DataStatistics.changeType = ChangeType.Combinegun;
                DataStatistics.changeItemName = gun.WeaponConfig.weaponName;
                GoodsFactory.CostGoodsByCostID(gun.WeaponConfig.weaponPieces);
                AddGun(weaponID, 1, gun.WeaponConfig.weaponOrder, gun.WeaponConfig.weaponQuality);
                return true;
            }
        }
        return false;
    }
    //进阶枪械
    public bool PremiumGun(int uniqueID)
    {
        GunData gun = null;
        // Advances the quality grade by one when curAttr.weaponQualityCostNum can be paid; the
        // cost is read before Init changes the gun.
        if (GunBag.TryGetValue(uniqueID, out gun))
        {
            if (GoodsFactory.CanCostGoods(gun.curAttr.weaponQualityCostNum))
            {
                DataStatistics.StatisticsUpstartGun(gun.WeaponConfig.weaponName, gun.WeaponQualityGrade + 1, StrenghtType.Normal);
                GuideRecordMgr.Instance.AddRisingGunTimes(1);
                GoodsFactory.CostGoodsByCostID(gun.curAttr.weaponQualityCostNum);
                LocalModel.SetLocalData(uniqueID, gun.WeaponLv, gun.WeaponQuality, gun.WeaponQualityGrade + 1);
                gun.Init(gun.WeaponID, gun.WeaponLv, gun.WeaponQuality, gun.WeaponQualityGrade + 1);
                Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 2, gun, 1);
                return true;
            }
        }
        return false;
    }
    //进阶武器到最大
    public void PremiumGunToMax(int uniqueID)
    {
        GunData gun = null;
        if (GunBag.TryGetValue(uniqueID, out gun))
        {
            DataStatistics.StatisticsUpstartGun(gun.WeaponConfig.weaponName, gun.WeaponMaxQualityGrade, StrenghtType.OneKeyRmb);
            GuideRecordMgr.Instance.AddRisingGunTimes(1);
            LocalModel.SetLocalData(uniqueID, gun.WeaponLv, gun.WeaponQuality, gun.WeaponMaxQualityGrade);
            // Spends nothing and jumps straight to WeaponMaxQualityGrade; the step count is taken
            // before Init, so grade 2 with a maximum of 5 sends 3.
            Messenger.Broadcast<int, GunData, int>("MSG_STRENGTHEN_WEAPON", 2, gun, gun.WeaponMaxQualityGrade - gun.WeaponQualityGrade);
            gun.Init(gun.WeaponID, gun.WeaponLv, gun.WeaponQuality, gun.WeaponMaxQualityGrade);
        }
    }

    public void UnInitEquipGun()
    {
        // Calls Reset on each equipped gun but leaves all three dictionaries and storage as they
        // are.
        Dictionary<int, GunData>.Enumerator iter = EquipGun.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.Reset();
        }
    }
    //根据类型获取装备武器
    public GunData GetEquipGunByType(GunType gunType)
    {
        // Uses the enum's int value as the EquipGun key; null when that slot is empty.
        GunData data = null;
        if (EquipGun.TryGetValue((int)gunType, out data))
        {
            return data;
        }
        return null;
    }
    //根据类型获取武器
    public List<ActorDataComp> GetTotalGunByType(GunType gunType)
    {
        // Filters bag guns by weaponType; the overload without a type returns every bag gun. Both
        // return GunData objects typed as ActorDataComp.
        List<ActorDataComp> gunList = new List<ActorDataComp>();
        Dictionary<int, GunData>.Enumerator iter = GunBag.GetEnumerator();
        while (iter.MoveNext())
        {
            KeyValuePair<int, GunData> data = iter.Current;
            if (data.Value.WeaponConfig.weaponType == (int)gunType)
            {
                gunList.Add(iter.Current.Value);
            }
        }
        return gunList;
    }
    //获取全部武器
    public List<ActorDataComp> GetTotalGunByType()
    {
        List<ActorDataComp> gunList = new List<ActorDataComp>();
        Dictionary<int, GunData>.Enumerator iter = GunBag.GetEnumerator();
        while (iter.MoveNext())
        {
            gunList.Add(iter.Current.Value);
        }
        return gunList;
    }
    //根据类型获取全部的配置表武器
    public List<WeaponConfig> GetAllGunByType(int gunType)
    {
        // Reads the catalogue, so the list includes weapons the player does not own.
        List<WeaponConfig> list = new List<WeaponConfig>();
        Dictionary<int, GunData>.Enumerator enumerator = AllPlayerGun.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, GunData> data = enumerator.Current;
            if (data.Value.WeaponConfig.weaponType == gunType)
            {
                list.Add(enumerator.Current.Value.WeaponConfig);
            }
        }
        return list;
    }
    //获取全部的配置表武器
    public List<WeaponConfig> GetAllGunByType()
    {
        List<WeaponConfig> list = new List<WeaponConfig>();
        Dictionary<int, GunData>.Enumerator enumerator = AllPlayerGun.GetEnumerator();
        while (enumerator.MoveNext())
        {
            list.Add(enumerator.Current.Value.WeaponConfig);
        }
        return list;
    }

    /// <summary>
    /// 获取装备的武器
    /// </summary>
    /// <returns>正在装备的枪</returns>
    public List<WeaponConfig> GetEquipWeapon()
    {
        List<WeaponConfig> weaponList = new List<WeaponConfig>();
        Dictionary<int, GunData>.Enumerator enumerator = EquipGun.GetEnumerator();
        while (enumerator.MoveNext())
        {
            weaponList.Add(enumerator.Current.Value.WeaponConfig);
        }
        return weaponList;
    }

    public int GetEquipWeaponCombat()
    {
        Dictionary<int, GunData>.Enumerator enumerator = EquipGun.GetEnumerator();
        // Sum of curCombatPower over equipped guns; 0 when none is equipped.
        int combat = 0;
        while (enumerator.MoveNext())
        {
            combat += enumerator.Current.Value.curCombatPower;
        }
        return combat;
    }
    /// <summary>
    /// 获取背包中武器
    /// </summary>
    /// <returns>背包中的枪</returns>
    public List<WeaponConfig> GetBagWeapon()
    {
        List<WeaponConfig> weaponList = new List<WeaponConfig>();
        Dictionary<int, GunData>.Enumerator enumerator = GunBag.GetEnumerator();
        while (enumerator.MoveNext())
        {
            weaponList.Add(enumerator.Current.Value.WeaponConfig);
        }
        return weaponList;
    }
    /// <summary>
    /// 是否是装备的武器
    /// </summary>
    /// <param name="data">武器</param>
    /// <returns></returns>
    public bool IsEquipGun(GunData data)
    {
        // Matches the GunData object held in an equip slot, while the overload below scans the
        // slots and matches by WeaponConfig.id.
        return EquipGun.ContainsValue(data);
    }
    /// <summary>
    /// 是否是装备的武器
    /// </summary>
    /// <param name="weaponID">武器ID</param>
    /// <returns></returns>
    public bool IsEquipGun(int weaponID)
    {
        Dictionary<int, GunData>.Enumerator enumerator = EquipGun.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.WeaponConfig.id == weaponID)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 是否可升级
    /// </summary>
    /// <param name="uniqueID">唯一id</param>
    /// <returns></returns>
    public bool CanUpgradeGun(int uniqueID)
    {
        GunData gunData = null;
        if (GunBag.TryGetValue(uniqueID, out gunData))
        {
            // True only below WeaponMaxLv and when CurrencyMgr reports enough gold for
            // LevelUpCostNum; an unknown uniqueID gives false.
            if (gunData.WeaponLv < gunData.WeaponMaxLv)
            {
                if (CurrencyMgr.Instance.CanCostGold(gunData.LevelUpCostNum))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 是否可以合成武器
    /// </summary>
    /// <param name="weaponID"></param>
    /// <returns></returns>
    public bool CanCompoundGun(int weaponID)
    {
        GunData gun = null;
        if (AllPlayerGun.TryGetValue(weaponID, out gun))
        {
            // Checks only the piece cost, the same test CompoundGun applies.
            return GoodsFactory.CanCostGoods(gun.WeaponConfig.weaponPieces);
        }
        return false;
    }
    /// <summary>
    /// 是否可进阶
    /// </summary>
    /// <param name="uniqueID"></param>
    /// <returns></returns>
    public bool CanPremiumGun(int uniqueID)
    {
        GunData gun = null;
        if (GunBag.TryGetValue(uniqueID, out gun))
        {
            // Requires a grade below WeaponMaxQualityGrade as well as an affordable cost.
            if (gun.WeaponQualityGrade < gun.WeaponMaxQualityGrade)
            {
                return GoodsFactory.CanCostGoods(gun.curAttr.weaponQualityCostNum);
            }
        }
        return false;
    }
    /// <summary>
    /// 是否可以合成武器
    /// </summary>
    /// <returns></returns>
    public bool CanCompoundGun()
    {
        // True as soon as any catalogue weapon's pieces are affordable, owned or not.
        Dictionary<int, GunData>.Enumerator enumerator = AllPlayerGun.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (GoodsFactory.CanCostGoods(enumerator.Current.Value.WeaponConfig.weaponPieces))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否可进阶 或 升级武器
    /// </summary>
    /// <returns></returns>
    public bool CanPremiumOrUpgrade()
    {
        // Returns true at the first bag gun that can either advance a grade or gain a level, using
        // the same tests as CanPremiumGun and CanUpgradeGun; an empty bag gives false.
        Dictionary<int, GunData>.Enumerator enumerator = GunBag.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, GunData> data = enumerator.Current;
            if (data.Value.WeaponQualityGrade < enumerator.Current.Value.WeaponMaxQualityGrade &&
                GoodsFactory.CanCostGoods(enumerator.Current.Value.curAttr.weaponQualityCostNum))
            {
                return true;
            }
            data = enumerator.Current;
            if (data.Value.WeaponLv < enumerator.Current.Value.WeaponMaxLv &&
                CurrencyMgr.Instance.CanCostGold(enumerator.Current.Value.LevelUpCostNum))
            {
                return true;
            }
        }
        return false;
    }
}
