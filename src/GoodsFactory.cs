/*
 * Turns reward and cost configuration rows into GoodsStandard entries (a type, an id and a count)
 * and applies those entries to the player's holdings. It does this by dispatching on the type to
 * the currency, item, role, gun and VIP managers. Rewards go through RewardConvertGoods or
 * RewardConvertGoodsList and then AddGoods. Costs are looked up by id in GetCostGoods, checked
 * with CanCostGoods and spent with CostGoodsByCostID. The class keeps no state of its own, so
 * every change lands in the managers' Instance objects. A gun entry carries a packed id whose part
 * from the thousands up selects the gun, and the Types values double as storage keys in
 * LocalStorageMgr.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class GoodsFactory
{
    //奖励的类型
    public enum Types
    {
        /// <summary>
        /// Values are cast straight from the integer type fields of Reward and Cost rows.
        /// LocalStorageMgr uses each value as a Storages key and each member name, through
        /// ToString, as the saved preference key, so renaming or renumbering a member changes what
        /// existing saves and configs map to.
        /// </summary>
        TFire_UID = 0,
        TFire_Diamond = 1, //钻石
        TFire_Gold = 2, //金币
        TFire_Gun = 3,  //枪支
        TFire_Item = 4, //物品
        TFire_Role = 5, //角色
        TFire_TempGun = 6, //临时枪支
        TFire_VIP = 7, //VIP
        TFire_RMB = 8, //人民币
        TFire_Honor = 9, //荣誉币
        TFire_EXP = 10, //经验
        TFire_TASK = 11, //任务
        TFire_LEVEL = 12, //关卡

        TFire_SignDay = 13,//签到天
        TFire_SignTime = 14,//签到的时间

        TFire_NickName = 15,// 昵称

        /// <summary>
        /// From here the values are implicit, running from 16 (TFire_Enter_Wave) to 31
        /// (TFire_Athletics), so inserting a member above shifts every later value.
        /// </summary>
        TFire_Enter_Wave,
        TFire_Max_Wave,
        TFire_Last_Score,
        TFire_Max_Score,
        TFire_EXPLevel,

        TFire_TaskState,
        TFire_BuyGoods,
        TFire_Active,
        TFire_LevelChapter,
        TFire_FirstDeath,

        TFire_TaskTime,

        TFire_VipGetRewardTime,

        TFire_PushGunStep, //解锁枪械

        TFire_GuideData,       //新手引导数据

        TFire_LastBattleUseGun, //最近一次的战斗中，携带的枪支id

        TFire_Athletics,//竞技场数据

        /// <summary>
        /// Count equals 32 and must stay last, because LoadAll and SaveAll iterate from 0 up to,
        /// but not including, this value.
        /// </summary>
        Count,
    }
    //特殊物品的类型（道具配置的 type）
    public enum SpecialType
    {
        TFire_AssistWeapon = 5, //辅助武器
    }
    //项目物品
    public struct GoodsStandard
    {
        public Types GoodsType; //类型
        public ObscuredInt Number; //数量
        /// <summary>
        /// For TFire_Gun this packs several numbers into one: GoodsID / 1000 is the gun id, and the
        /// remainder's hundreds digit and last two digits are passed on separately, as AddGoods
        /// shows.
        /// </summary>
        public ObscuredInt GoodsID; //物品ID
    }

    //增加货币
    public static void AddGoods(GoodsStandard standard)
    {
        // Only Diamond, Gold, Role, Item, Gun and VIP change anything here; every other type,
        // including Honor, EXP and RMB, reaches the default and is ignored.
        switch (standard.GoodsType)
        {
            case Types.TFire_Diamond:
                CurrencyMgr.Instance.AddDiamond(standard.Number);
                break;
            case Types.TFire_Gold:
                CurrencyMgr.Instance.AddGold(standard.Number);
                break;
            case Types.TFire_Role:
                // Roles are added one at a time, Number times, so a Number of 0 or less adds
                // nothing.
                for (int i = 0; i < standard.Number; i++)
                {
                    RoleMgr.Instance.AddRole(standard.GoodsID);
                }
                break;
            case Types.TFire_Item:
                // Items get their whole count in a single call, unlike roles and guns.
                ItemMgr.Instance.AddItem(standard.GoodsID, (int)standard.Number);
                break;
            case Types.TFire_Gun:
                for (int i = 0; i < standard.Number; i++)
                {
                    // Unpacks GoodsID: for 12345 this calls AddGun(12, 1, 3, 45), once per unit of
                    // Number, and the second argument is always 1.
                    GunMgr.Instance.AddGun(standard.GoodsID / 1000, 1, 
                        (standard.GoodsID % 1000) / 100 , (standard.GoodsID % 1000) % 100);
                }
                break;
            case Types.TFire_VIP:
                // VIP ignores both Number and GoodsID.
                UserMgr.Instance.SetVIP();
                break;
            default:
                break;
        }
    }

    //增加货币
    public static void AddGoods(GoodsStandard[] standardArray)
    {
        // Applies the entries in array order; a null array throws NullReferenceException at the
        // foreach.
        foreach (var Standard in standardArray)
        {
            AddGoods(Standard);
        }
    }

    //增加货币
    public static void AddGoods(List<GoodsStandard> standardList)
    {
        int length = standardList.Count;
        for (int index = 0; index < length; index++)
        {
            AddGoods(standardList[index]);
        }
    }

    //检查是否可以再获得
    public static bool UnRepeatedGet(GoodsStandard standard)
    {
        // Returns true when the player already holds the good. For guns only the unpacked gun id
        // (GoodsID / 1000) is checked, and for VIP the current VIP flag is checked; any other type
        // returns false.
        switch (standard.GoodsType)
        {
            case Types.TFire_Gun:
                return GunMgr.Instance.HaveGun((int)standard.GoodsID/1000);
            case Types.TFire_Role:
                return RoleMgr.Instance.HaveRole(standard.GoodsID);
            case Types.TFire_VIP:
                return UserMgr.Instance.IsVIP();
            default:
                return false;
        }
    }

    //奖励转换成物品
    public static GoodsStandard[] RewardConvertGoods(Reward reward)
    {
        // A null reward gives an empty array rather than null, so callers can iterate without a
        // check.
        if (reward == null)
        {
            return new GoodsStandard[0];
        }
        // totalNum sets the length, but only the five numbered column sets exist. Indices 5 and
        // beyond keep the default struct (TFire_UID, id 0, number 0), which AddGoods ignores.
        GoodsStandard[] goods = new GoodsStandard[reward.totalNum];
        for (int i = 0; i < reward.totalNum; i++)
        {
            // Each index maps to its numbered columns: index 0 reads type1/id1/num1, and index 4
            // reads type5/id5/num5.
            if (i == 0)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)reward.type1;
                goods[i].GoodsID = reward.id1;
                goods[i].Number = reward.num1;

            }
            else if (i == 1)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)reward.type2;
                goods[i].GoodsID = reward.id2;
                goods[i].Number = reward.num2;
            }
            else if (i == 2)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)reward.type3;
                goods[i].GoodsID = reward.id3;
                goods[i].Number = reward.num3;
            }
            else if (i == 3)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)reward.type4;
                goods[i].GoodsID = reward.id4;
                goods[i].Number = reward.num4;
            }
            else if (i == 4)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)reward.type5;
                goods[i].GoodsID = reward.id5;
                goods[i].Number = reward.num5;
            }
        }
        return goods;
    }

    //奖励转换成物品
    public static List<GoodsStandard> RewardConvertGoodsList(Reward reward)
    {
        List<GoodsStandard> goodsList = new List<GoodsStandard>();
        if (reward == null)
        {
            return goodsList;
        }
        
        // Uses the same mapping as RewardConvertGoods, but entries are appended, so a totalNum
        // above five yields a list of five.
        for (int i = 0; i < reward.totalNum; i++)
        {
            if (i == 0)
            {
                GoodsStandard goods = new GoodsStandard();
                goods.GoodsType = (Types)reward.type1;
                goods.GoodsID = reward.id1;
                goods.Number = reward.num1;
                goodsList.Add(goods);
            }
            else if (i == 1)
            {
                GoodsStandard goods = new GoodsStandard();
                goods.GoodsType = (Types)reward.type2;
                goods.GoodsID = reward.id2;
                goods.Number = reward.num2;
                goodsList.Add(goods);
            }
            else if (i == 2)
            {
                GoodsStandard goods = new GoodsStandard();
                goods.GoodsType = (Types)reward.type3;
                goods.GoodsID = reward.id3;
                goods.Number = reward.num3;
                goodsList.Add(goods);
            }
            else if (i == 3)
            {
                GoodsStandard goods = new GoodsStandard();
                goods.GoodsType = (Types)reward.type4;
                goods.GoodsID = reward.id4;
                goods.Number = reward.num4;
                goodsList.Add(goods);
            }
            else if (i == 4)
            {
                GoodsStandard goods = new GoodsStandard();
                goods.GoodsType = (Types)reward.type5;
                goods.GoodsID = reward.id5;
                goods.Number = reward.num5;
                goodsList.Add(goods);
            }
        }
        return goodsList;
    }

#region 消费处理

    //能不能消费物品
    public static bool CanCostGoods(int costID)
    {
        // An unknown costID yields an empty array, so the loop never runs and this returns true;
        // otherwise every entry must pass the single-entry check.
        GoodsStandard[] cost = GetCostGoods(costID);
        foreach (var item in cost)
        {
            if (!CanCostGoods(item))
            {
                return false;
            }
        }
        return true;
    }


    //能不能消费物品
    public static bool CanCostGoods(GoodsStandard standard)
    {
        // Only Diamond, Gold and Item are checked against balances. RMB is always rejected, VIP
        // passes only while the player is VIP, and any other type is rejected, so a cost that
        // contains one can never be paid.
        switch (standard.GoodsType)
        {
            case Types.TFire_Diamond:
                return CurrencyMgr.Instance.CanCostDiamond(standard.Number);
            case Types.TFire_Gold:
                return CurrencyMgr.Instance.CanCostGold(standard.Number);
            case Types.TFire_Item:
                return ItemMgr.Instance.CanCostItem(standard.GoodsID, (int)standard.Number);
            case Types.TFire_RMB:
                return false;
            case Types.TFire_VIP:
                return UserMgr.Instance.IsVIP();
            default:
                return false;
        }
    }

    // 单个消费物品
    public static void CostGoods(GoodsStandard standard)
    {
        // Spends without checking the balance, so CanCostGoods has to be consulted first. RMB and
        // VIP entries are accepted as costs but deduct nothing.
        switch (standard.GoodsType)
        {
            case Types.TFire_Diamond:
                CurrencyMgr.Instance.UseDiamond(standard.Number);
                break;
            case Types.TFire_Gold:
                CurrencyMgr.Instance.UseGold(standard.Number);
                break;
            case Types.TFire_Item:
                ItemMgr.Instance.UseItem(standard.GoodsID, (int)standard.Number);
                break;
            case Types.TFire_RMB:
                break;
            case Types.TFire_VIP:
                break;
            default:
                break;
        }
    }

    //获取物品图标路径
    public static string GetIconName(GoodsStandard standard)
    {
        // Stays empty for any type without an icon case, such as EXP or VIP.
        string iconName = string.Empty;
        switch (standard.GoodsType)
        {
            case GoodsFactory.Types.TFire_Diamond:
                //钻石
                iconName = "UI/Texture/zuanshi";
                break;
            case GoodsFactory.Types.TFire_Gold:
                //金币
                iconName = "UI/Texture/jinbi";
                break;
            case GoodsFactory.Types.TFire_Honor:
                // 荣誉币
                iconName = "UI/Texture/rongyubi";
                break;
            case GoodsFactory.Types.TFire_Role:
                //角色
                iconName = RoleMgr.Instance.GetRole(standard.GoodsID).GetPlayerConfigAttr().pic;
                break;
            case GoodsFactory.Types.TFire_Item:
                //物品
                Items item = ConfigDataHelper.GetConfigDataById<Items>(Items.tableName, standard.GoodsID);
                iconName = item.pic;
                break;
            case GoodsFactory.Types.TFire_Gun:
                // 枪支
                iconName = GunMgr.Instance.GetGunById(standard.GoodsID / 1000).WeaponConfig.weaponPic;
                break;
            default:
                break;
        }
        return iconName;
    }
    
    //获取物品名称
    public static string GetGoodsName(GoodsStandard standard)
    {
        // Uses fixed display strings for the three currencies and config-driven names for roles,
        // items and guns; anything else yields an empty string.
        string name = string.Empty;
        switch (standard.GoodsType)
        {
            case GoodsFactory.Types.TFire_Diamond:
                name = "钻石";
                break;
            case GoodsFactory.Types.TFire_Gold:
                name = "金币";
                break;
            case GoodsFactory.Types.TFire_Honor:
                name = "荣誉币";
                break;
            case GoodsFactory.Types.TFire_Role:
                name = RoleMgr.Instance.GetRole(standard.GoodsID).GetPlayerConfigAttr().heroName;
                break;
            case GoodsFactory.Types.TFire_Item:
                Items item = ConfigDataHelper.GetConfigDataById<Items>(Items.tableName, standard.GoodsID);
                name = item.name;
                break;
            case GoodsFactory.Types.TFire_Gun:
                // The gun name comes from the gun found by the unpacked id GoodsID / 1000.
                var gun = GunMgr.Instance.GetGunById(standard.GoodsID / 1000);
                Weapon weaponConfig = gun.WeaponConfig;

                name = weaponConfig.weaponName;

                break;
            default:
                break;
        }
        return name;
    }

    //通过财富ID获取财富
    public static GoodsStandard[] GetCostGoods(int costID)
    {
        // A missing Cost row yields an empty array. Otherwise the five numbered column sets fill
        // the array exactly as RewardConvertGoods does for rewards.
        Cost cost = ConfigDataHelper.GetConfigDataById<Cost>(Cost.tableName, costID);
        if (cost == null)
        {
            return new GoodsStandard[0];
        }

        GoodsStandard[] goods = new GoodsStandard[cost.totalNum];
        for (int i = 0; i < cost.totalNum; i++)
        {
            if (i == 0)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)cost.type1;
                goods[i].GoodsID = cost.id1;
                goods[i].Number = cost.num1;

            }
            else if (i == 1)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)cost.type2;
                goods[i].GoodsID = cost.id2;
                goods[i].Number = cost.num2;
            }
            else if (i == 2)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)cost.type3;
                goods[i].GoodsID = cost.id3;
                goods[i].Number = cost.num3;
            }
            else if (i == 3)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)cost.type4;
                goods[i].GoodsID = cost.id4;
                goods[i].Number = cost.num4;
            }
            else if (i == 4)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsType = (Types)cost.type5;
                goods[i].GoodsID = cost.id5;
                goods[i].Number = cost.num5;
            }
        }
        return goods;
    }

    //批量消费物品
    public static void CostGoodsByCostID(int costID)
    {
        // Deducts each entry of the cost in order, with no affordability check of its own.
        GoodsStandard[] goods = GetCostGoods(costID);
        foreach (var item  in goods)
        {
            CostGoods(item);
        }

    }
    #endregion
}
