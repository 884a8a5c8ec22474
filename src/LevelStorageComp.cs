/*
 * Collects level rewards. During battle it grants each MSG_LEVEL_ENEMY_DROP item at once and keeps
 * a merged dropGoods list of everything gained. On MSG_BATTLE_VICTORY it records mission stars,
 * unlocks the next content, pays the level's gold and experience, and rolls one item from the
 * level's DropConfig. Initialize must run first, since it caches the LevelAttr and loads the drop
 * table that the victory handler reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 文件名(File Name)：	LevelStorageComp.cs
/// 模块(Module)：		关卡奖励
/// 功能描述(Description)：
/// <para>无论通关挂机等奖励，均从此处统一处理 </para>
/// </summary>
/// 

public class LevelStorageComp : ModeCompBase
{
    /// <summary>
    /// Gains merged per GoodsID; GetCurDropItemCount reports how many distinct entries it holds.
    /// </summary>
    public List<GoodsFactory.GoodsStandard> dropGoods = new List<GoodsFactory.GoodsStandard>();

    private LevelAttr curLevelAttr;
    private DropConfig curDropConfig;
    private int randomReward;
    private GoodsFactory.GoodsStandard CurDropGoods;

    public override void Initialize()
    {
        m_type = ModeComponentType.COMP_STORAGE;

        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", OnBattleVictory);
        Messenger.AddListener<GoodsFactory.GoodsStandard>("MSG_LEVEL_ENEMY_DROP", OnMSG_LEVEL_ENEMY_DROP);

        curLevelAttr = LevelSys.Instance.GetCurLevelAttr();
        this.randomReward = this.curLevelAttr.randomReward;
        if(this.randomReward > 0)
        {
            // The drop table is loaded only when the level names one (randomReward above zero).
            this.curDropConfig = ConfigDataHelper.GetConfigDataById<DropConfig>(DropConfig.tableName, this.randomReward);
        }       

        ExpLevelMgr.Instance.AddExp(0);
    }

    public override void Uninitialize()
    {
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", OnBattleVictory);
        Messenger.RemoveListener<GoodsFactory.GoodsStandard>("MSG_LEVEL_ENEMY_DROP", OnMSG_LEVEL_ENEMY_DROP);
    }

    //关卡战斗胜利
    private void OnBattleVictory(LevelType gameType, int levelID)
    {
        LevelMissionComp threeStarComp = LevelSys.Instance.GetPlayMode().GetComponent<LevelMissionComp>(ModeComponentType.COMP_THREESTAR);
        int curLevelID = LevelSys.Instance.GetCurLevelID();
        if (threeStarComp != null)
        {
            // Each mission becomes 1 when complete and 0 otherwise, and the three flags are stored
            // with the level's record.
            int mission1 = threeStarComp.GetMissionComplete(this.curLevelAttr.mission1) ? 1 : 0;
            int mission2 = threeStarComp.GetMissionComplete(this.curLevelAttr.mission2) ? 1 : 0;
            int mission3 = threeStarComp.GetMissionComplete(this.curLevelAttr.mission3) ? 1 : 0;
            LevelPatternMgr.Instance.SetLevelData(curLevelID, mission1, mission2, mission3, 1);
        }
        LevelPatternMgr.Instance.UnLockLevelByUnlockID(curLevelID);
        LevelPatternMgr.Instance.UnLockChapterReward();

        DataStatistics.changeType = ChangeType.UpLevel;
        CurrencyMgr.Instance.AddGold(this.curLevelAttr.rewardGold);
        ExpLevelMgr.Instance.AddExp(this.curLevelAttr.rewardExp);

        this.CurDropGoods = this.GetDropItem(curDropConfig);
        // The rolled item goes into dropGoods before the VIP multiplier below is applied to
        // CurDropGoods.
        this.AddDropItem(this.CurDropGoods);

        // VIP players on normal-type levels get double the rolled quantity; e.g. a quantity of 3
        // becomes 6.
        int multiple = UserMgr.Instance.IsVIP() && LevelSys.Instance.GetLevelType() == LevelType.Level_Normal_Type ? 2 : 1;
        CurDropGoods.Number *= multiple;
        GoodsFactory.AddGoods(this.CurDropGoods);
    }

    private void OnMSG_LEVEL_ENEMY_DROP(GoodsFactory.GoodsStandard item)
    {
        // The item is granted first and then recorded for the result list.
        GoodsFactory.AddGoods(item);
        this.AddDropItem(item);
    }

    //关卡结算增加掉落物品
    private void AddDropItem(GoodsFactory.GoodsStandard item)
    {
        bool isAdded = false;
        for (int i = 0; i < dropGoods.Count; i++)
        {
            // A matching GoodsID merges quantities: drops of 5 and 3 of the same item leave one
            // entry of 8.
            if (item.GoodsID == dropGoods[i].GoodsID)
            {
                // Reading the entry, changing it and storing it back keeps the update in the list
                // even if GoodsStandard is a struct, where the indexer returns a copy.
                GoodsFactory.GoodsStandard goodItem = dropGoods[i];
                goodItem.Number += item.Number;
                dropGoods[i] = goodItem;
                isAdded = true;
                break;
            }
        }
        if (!isAdded)
        {
            dropGoods.Add(item);
        }
    }

    private GoodsFactory.GoodsStandard GetDropItem(DropConfig dropConfig)
    {
        int sumWeight = dropConfig.weight1;
        sumWeight += dropConfig.weight2;
        sumWeight += dropConfig.weight3;
        sumWeight += dropConfig.weight4;
        sumWeight += dropConfig.weight5;
        GoodsFactory.GoodsStandard goods = new GoodsFactory.GoodsStandard();
        // Random.Range with int bounds excludes the maximum, so the roll is 1..sumWeight, and each
        // slot owns a band of the running weight total. E.g. weights 10,20,0,0,70: rolls 1-10 give
        // slot 1, 11-30 give slot 2, and 31-100 pass the empty bands to slot 5.
        int random = UnityEngine.Random.Range(1, sumWeight + 1);        
        if (random <= dropConfig.weight1)
        {
            goods.GoodsID = dropConfig.id1;
            goods.GoodsType = (GoodsFactory.Types)dropConfig.type1;
            goods.Number = dropConfig.num1;
        }
        else if (random <= dropConfig.weight1 + dropConfig.weight2)
        {
            goods.GoodsID = dropConfig.id2;
            goods.GoodsType = (GoodsFactory.Types)dropConfig.type2;
            goods.Number = dropConfig.num2;    
        }
        else if (random <= dropConfig.weight1 + dropConfig.weight2 + dropConfig.weight3)
        {
            goods.GoodsID = dropConfig.id3;
            goods.GoodsType = (GoodsFactory.Types)dropConfig.type3;
            goods.Number = dropConfig.num3;   
        }
        else if (random <= dropConfig.weight1 + dropConfig.weight2 + dropConfig.weight3 + dropConfig.weight4)
        {
            goods.GoodsID = dropConfig.id4;
            goods.GoodsType = (GoodsFactory.Types)dropConfig.type4;
            goods.Number = dropConfig.num4;  
        }
        else
        {
            goods.GoodsID = dropConfig.id5;
            goods.GoodsType = (GoodsFactory.Types)dropConfig.type5;
            goods.Number = dropConfig.num5;
        }
        return goods;
    }
    public Items GetDropItem(GoodsFactory.GoodsStandard goods)
    {
        Items items = null;
        if (goods.GoodsID != 0)
        {
            items = ConfigDataHelper.GetConfigDataById<Items>(Items.tableName, goods.GoodsID);
        }        
        return items;
    }

    public int GetCurDropItemCount()
    {
        return dropGoods.Count;
    }
}
