/*
 * Singleton shop controller that loads the sellable goods table and the stored purchase counts
 * once. Push stores a chosen good and opens a confirm dialog whose Yes button runs Buy, so Buy
 * acts on whichever good was last set by Push or SetGoodsID. Buy either charges in-game currency
 * and grants the good's reward, or, for real-money goods, sends an SDK pay request whose result
 * returns through BuyCallBack. Granted guns are collected in equipList, which decides whether a
 * second dialog offers to equip them. Listeners hear results through MSG_BUY_CALLBACK,
 * MSG_CONSUME_UPDATE and MSG_DATA_UPDATE broadcasts and through CloseCall.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using CodeStage.AntiCheat.ObscuredTypes;
[LuaCallCSharp]
public class BuyMgr
{
    public delegate void ButtonDelegate();

    /// <summary>
    /// Multicast hook invoked by every Close; subscribers attach and detach through AddCloseCall
    /// and RemoveCloseCall.
    /// </summary>
    public ButtonDelegate CloseCall;

    private static BuyMgr instance;

    private UIBuy buy;

    private Goods good;

    /// <summary>
    /// Goods IDs of guns granted by AddGoods. Buy clears the list at its start, and LoadEquipUI and
    /// OnEquipGun read it.
    /// </summary>
    private List<int> equipList = new List<int>();


    //购买数据
    private StorageBuyGoodsModel buyGoodsModel;
    /// <summary>
    /// Whole goods table, loaded once in Init; every lookup scans it linearly.
    /// </summary>
    private List<Goods> AllSellGoods;

    public static BuyMgr Instance
    {
        get
        {
            // Created on first access, and Init runs right after construction, so the table and
            // counts are loaded before any other member runs.
            if (instance == null)
            {
                instance = new BuyMgr();
                instance.Init();
            }
            return instance;
        }
    }

    public void Init()
    {
        AllSellGoods = ConfigDataHelper.Query<Goods>(String.Format("select * from {0}", Goods.tableName));
        buyGoodsModel = LocalStorageMgr.Instance.GetLocalData<StorageBuyGoodsModel>(GoodsFactory.Types.TFire_BuyGoods);
    }

    public void AddCloseCall(ButtonDelegate callback)
    {
        CloseCall += callback;
    }

    public void RemoveCloseCall(ButtonDelegate callback)
    {
        CloseCall -= callback;
    }

    /// <summary>
    /// Returns the first row whose id matches, or null when none does.
    /// </summary>
    public Goods GetGoodsData(int goodsID)
    {
        for (int i = 0; i < AllSellGoods.Count; ++i)
        {
            if (AllSellGoods[i].id == goodsID)
            {
                return AllSellGoods[i];
            }
        }
        return null;
    }

    public void SetGoodsID(int goodsID)
    {
        good = GetGoodsData(goodsID);
    }

    /// <summary>
    /// The cost is built from the good's unit, read as a currency type, and its price, which the
    /// cast to int truncates.
    /// </summary>
    public void Buy()
    {
        equipList.Clear();
        GoodsFactory.GoodsStandard good1 = default(GoodsFactory.GoodsStandard);
        good1.GoodsType = (GoodsFactory.Types)good.unit;
        good1.Number = (int)good.price;
        bool success = GoodsFactory.CanCostGoods(good1);
        if (success)
        {
            switch (good1.GoodsType)
            {
                case GoodsFactory.Types.TFire_Diamond:
                    {
                        DataStatistics.changeType = ChangeType.BuyGun;
                        break;
                    }
                case GoodsFactory.Types.TFire_Gold:
                    {
                        DataStatistics.changeType = ChangeType.BuyGun;
                        break;

                    }
                case GoodsFactory.Types.TFire_Item:
                    {
                        DataStatistics.changeType = ChangeType.BuyItem;
                        break;
                    }
                // When the check passes for an RMB-priced good, the method returns here with
                // nothing charged or granted.
                case GoodsFactory.Types.TFire_RMB:
                    {
                        DataStatistics.changeType = ChangeType.BuyGun;
                        return;
                    }
            }
            // The cost is deducted before the reward is granted. Close runs before LoadEquipUI, so
            // the equip prompt opens after the purchase dialog is gone.
            DataStatistics.changeItemName = good.describe;
            GoodsFactory.CostGoods(good1);
            DataStatistics.changeType = ChangeType.BuyItem;
            AddGoods(good);
            TipMgr.Instance.setTipInfo("购买成功");
            Close();
            LoadEquipUI();
            return;
        }
        //钱不够
        Close();
        switch (good1.GoodsType)
        {
            case GoodsFactory.Types.TFire_Diamond:
                TipMgr.Instance.setTipInfo("钻石不足，购买失败");
                break;
            case GoodsFactory.Types.TFire_Gold:
                TipMgr.Instance.setTipInfo("金币不足，购买失败");
                break;
            case GoodsFactory.Types.TFire_RMB:
                // The pay request uses the SdkBuy code with its first character stripped; the
                // outcome comes back later through BuyCallBack.
                SdkSys.Instance.RequestPay(GetTruePayPoint(good.SdkBuy), "1", LevelPatternMgr.Instance.GetNormalLevelID(), 0);
                break;
        }
    }

    /// <summary>
    /// Finds the first good whose stripped SdkBuy equals the returned code. On success it logs
    /// statistics with the highest unlocked normal level id, or 0 if none, and grants the good
    /// through AddGoods. On failure it broadcasts MSG_BUY_CALLBACK with false. An unmatched code
    /// only resumes the game.
    /// </summary>
    public void BuyCallBack(string sdkBuy, bool Success)
    {
        PauseMgr.ResumeGame();
        for (int i = 0; i < AllSellGoods.Count; ++i)
        {
            if (GetTruePayPoint(AllSellGoods[i].SdkBuy).Equals(sdkBuy))
            {
                if (Success)
                {
                    DataStatistics.changeType = ChangeType.Rmbbuy;
                    int NormalLevel = 0;
                    if (LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal) != null)
                    {
                        NormalLevel = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal).id;
                    }
                    // Any buy point type other than BuyPointNULL, Develop or MainUI is recorded as
                    // Game.
                    if ((DataStatistics.buyPointType != BuyPointType.BuyPointNULL)&&(DataStatistics.buyPointType!= BuyPointType.Develop)&&(DataStatistics.buyPointType != BuyPointType.MainUI))
                    {
                        DataStatistics.buyPointType = BuyPointType.Game;
                    }
                    DataStatistics.StatisticsBuyPoint(AllSellGoods[i].describe, NormalLevel);

                    AddGoods(AllSellGoods[i]);
                    TipMgr.Instance.setTipInfo("购买成功");
                    LoadEquipUI();
                }
                else
                {
                    Messenger.Broadcast<int, bool>("MSG_BUY_CALLBACK", AllSellGoods[i].id, false);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Remove(0, 1) drops the first character, so "p101" becomes "101"; an empty string makes
    /// Remove throw.
    /// </summary>
    public string GetTruePayPoint(string sdkBuy)
    {
        return sdkBuy.Remove(0, 1);
    }

    public string GetTruePayPoint(int GoodID)
    {
        Goods good = GetGoodsData(GoodID);
        return GetTruePayPoint(good.SdkBuy);
    }

    /// <summary>
    /// Joins the stripped codes of goods that have an SDK code other than "-1" but fail
    /// CanBuyGoods. The comma goes before every entry except the first, so two such goods give
    /// "A,B" with no trailing comma.
    /// </summary>
    public string GetCannotBuyPayPoints()
    {
        StringBuilder Points = new StringBuilder();
        for (int i = 0; i < AllSellGoods.Count; ++i)
        {
            if (!AllSellGoods[i].SdkBuy.Equals("-1") && !string.IsNullOrEmpty(AllSellGoods[i].SdkBuy))
            {
                if (!CanBuyGoods(AllSellGoods[i]))
                {
                    if (Points.Length > 0)
                    {
                        Points.Append(",");
                    }
                    Points.Append(GetTruePayPoint(AllSellGoods[i].SdkBuy));
                }
            }
        }
        return Points.ToString();
    }

    /// <summary>
    /// A buyLimit of -1 returns true at once and skips the reward check. Otherwise, a stored count
    /// at or above the limit returns false; for example, limit 1 with count 1 gives false. Any
    /// remaining case defers to IsHaveUnRepeateReward.
    /// </summary>
    public bool CanBuyGoods(Goods checkGood)
    {
        if (checkGood.buyLimit == -1)
        {
            return true;
        }
        // A good with no stored record counts as never bought.
        StorageBuyGoodsData buyCnt = buyGoodsModel.GetLocalData(checkGood.id);
        if (buyCnt != null && buyCnt.BuyCount >= checkGood.buyLimit)
        {
            return false;
        }
        Reward reward = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, checkGood.rewardId);
        return IsHaveUnRepeateReward(reward);
    }

    public bool CanBuyGoods(int checkGoodID)
    {
        Goods good = GetGoodsData(checkGoodID);
        if (good != null)
        {
            return CanBuyGoods(good);
        }
        return false;
    }

    /// <summary>
    /// Returns false as soon as UnRepeatedGet reports any of the reward's converted goods; a null
    /// reward gives true.
    /// </summary>
    public bool IsHaveUnRepeateReward(Reward reward)
    {
        if (reward == null)
        {
            return true;
        }
        GoodsFactory.GoodsStandard[] Goods = GoodsFactory.RewardConvertGoods(reward);
        foreach (GoodsFactory.GoodsStandard good in Goods)
        {
            if (GoodsFactory.UnRepeatedGet(good))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Guns in the reward are noted in equipList before all goods are added, and the purchase count
    /// goes up by one. When no reward row exists, nothing is granted or counted, but all three
    /// broadcasts still fire. MSG_CONSUME_UPDATE carries whether equipList holds any gun.
    /// </summary>
    public void AddGoods(Goods addGood)
    {
        Reward reward = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, addGood.rewardId);
        if (reward != null)
        {
            GoodsFactory.GoodsStandard[] Goods = GoodsFactory.RewardConvertGoods(reward);
            for (int i = 0; i < Goods.Length; ++i)
            {
                if (Goods[i].GoodsType == GoodsFactory.Types.TFire_Gun)
                {
                    equipList.Add((int)Goods[i].GoodsID);
                }
            }
            GoodsFactory.AddGoods(Goods);
            buyGoodsModel.AddLocalData(addGood.id, 1);
        }
        Messenger.Broadcast("MSG_CONSUME_UPDATE", equipList.Count > 0);
        Messenger.Broadcast("MSG_DATA_UPDATE");
        Messenger.Broadcast<int, bool>("MSG_BUY_CALLBACK", addGood.id, true);
    }

    private void OnEquipGun()
    {
        GunData gundata = null;
        for (int i = 0; i < equipList.Count; ++i)
        {
            // Integer division by 1000 turns the stored goods ID into the weapon ID passed to
            // GunMgr, so 12003 becomes 12.
            gundata = GunMgr.Instance.GetGunByWeaponID(equipList[i] / 1000);/// 休闲下为装备武器  筛选武器的具体信息
            GunMgr.Instance.ReplaceGun(gundata.UniqueID);
        }
        Messenger.Broadcast("MSG_CONSUME_UPDATE", true);
        Messenger.Broadcast("MSG_DATA_UPDATE");
        Close();
    }

    public void LoadUI()
    {
        UIManager.Instance.LoadUI("UI/Prefab/Buy", OnloadBuy);
    }

    /// <summary>
    /// Resumes the game and closes the dialog with argument 20. Clearing buy means a second Close
    /// skips the dialog, but CloseCall and DoInstruction still run each time.
    /// </summary>
    public void Close()
    {
        PauseMgr.ResumeGame();

        if (buy != null)
        {
            buy.Close(20);
            buy = null;
        }

        if (CloseCall != null)
        {
            CloseCall();
        }

        GuideMgr.Instance.DoInstruction();
    }

    /// <summary>
    /// Pauses the game and wires Yes to Buy. The confirm label is replaced only when a good is set
    /// and it has a wordDescribe.
    /// </summary>
    void OnloadBuy(UIBase obj)
    {
        PauseMgr.PauseGame();
        buy = obj as UIBuy;
        buy.setYes(Buy);
        if (good != null)
        {
            if (good.wordDescribe != null)
            {
                UILabel tip = buy.transform.Find("Container/lbl_confirm").GetComponent<UILabel>();
                tip.text = good.wordDescribe;
            }
        }

        Messenger.Broadcast<string>("MSG_BUY_FINISH", "MSG_BUY_FINISH");
        GuideMgr.Instance.FinishInstruction();
    }

    public void Push(int goodsID)
    {
        SetGoodsID(goodsID);
        LoadUI();
    }

    /// <summary>
    /// Reuses the Buy prefab only when the latest grant included a gun. OnLoadEquip sets a fixed
    /// prompt and wires Yes to OnEquipGun.
    /// </summary>
    public void LoadEquipUI()
    {
        if (equipList.Count > 0)
        {
            UIManager.Instance.LoadUI("UI/Prefab/Buy", OnLoadEquip);
        }
    }

    void OnLoadEquip(UIBase obj)
    {
        PauseMgr.PauseGame();
        buy = obj as UIBuy;
        UILabel tip = buy.transform.Find("Container/lbl_confirm").GetComponent<UILabel>();
        tip.text = "是否立即装备刚购买枪械";
        buy.setYes(OnEquipGun);
    }
}
