/*
 * Holds the player's diamond and gold balances as a lazily created singleton, loading each from
 * local storage on first access. Every change follows the same sequence: record the rounded change
 * for statistics, update the in-memory value, write it back as a string and save, then broadcast
 * "MSG_DATA_UPDATE" so listeners can refresh. The Use methods spend only when the balance covers
 * the amount and otherwise change nothing. The Can methods only check.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CurrencyMgr
{
    public ObscuredFloat Diamond;
    public ObscuredFloat Gold;

    public static CurrencyMgr Instance
    {
        get
        {
            // Init runs once, right after construction, so both storage models are set before any
            // Add or Use call reaches them.
            if (m_Instance==null)
            {
                m_Instance = new CurrencyMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }

    }

    private StorageModel LocalDiamondModel;
    private StorageModel LocalGoldModel;

    static CurrencyMgr m_Instance;

    public void Init()
    {
        LocalDiamondModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Diamond);
        LocalGoldModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Gold);

        // A null or empty saved string starts the balance at 0. Any other text goes through
        // float.Parse, which throws on text that is not a number.
        Diamond = !string.IsNullOrEmpty((string)LocalDiamondModel.SaveValue) ? float.Parse((string)LocalDiamondModel.SaveValue) : 0;
        Gold = !string.IsNullOrEmpty((string)LocalGoldModel.SaveValue) ? float.Parse((string)LocalGoldModel.SaveValue) : 0;
    }

    public void AddDiamond(float addNumber)
    {
        DataStatistics.moneyType = MoneyType.Diamon;
        // The statistics call sees the amount rounded to an int, e.g. 2.6 becomes 3, while the
        // balance keeps the exact float.
        DataStatistics.StatisticsMoneyChange(Mathf.RoundToInt(addNumber));
        Diamond += addNumber;
        LocalDiamondModel.SaveValue = Diamond.ToString();      
        LocalDiamondModel.Save();   //保存本地数据
        Messenger.Broadcast("MSG_DATA_UPDATE");
    }

    public void AddGold(float addNumber)
    {
        DataStatistics.moneyType = MoneyType.Gold;
        DataStatistics.StatisticsMoneyChange(Mathf.RoundToInt(addNumber));
        Gold += addNumber;
        LocalGoldModel.SaveValue = Gold.ToString();
        LocalGoldModel.Save();   //保存本地数据
        Messenger.Broadcast("MSG_DATA_UPDATE");
    }

    public bool CanCostDiamond(float costNumber)
    {
        if ((float)Diamond>= costNumber)
        {
            return true;
        }
        return false;
    }

    public bool CanCostGold(float costNumber)
    {
        if ((float)Gold >= costNumber)
        {
            return true;
        }
        return false;
    }

    public bool UseDiamond(float useNumber)
    {
        // A balance equal to the amount is enough, e.g. 10 diamonds can pay 10 and leave 0.
        if ((float)Diamond >= useNumber)
        {
            DataStatistics.moneyType = MoneyType.Diamon;
            DataStatistics.StatisticsMoneyChange(Mathf.RoundToInt(-useNumber));
            Diamond -= useNumber;
            LocalDiamondModel.SaveValue = Diamond.ToString();
            LocalDiamondModel.Save();   //保存本地数据
            Messenger.Broadcast("MSG_DATA_UPDATE");
            return true;
        }
        return false;
    }

    public bool UseGold(float useNumber)
    {
        if ((float)Gold >= useNumber)
        {
            DataStatistics.moneyType = MoneyType.Gold;
            DataStatistics.StatisticsMoneyChange(Mathf.RoundToInt(-useNumber));
            Gold -= useNumber;
            LocalGoldModel.SaveValue = Gold.ToString();
            LocalGoldModel.Save();   //保存本地数据
            Messenger.Broadcast("MSG_DATA_UPDATE");
            return true;
        }
        return false;
    }
}
