using System.Collections.Generic;
using UnityEngine;
public class DataStatistics
{
    /// <summary>
    /// One dictionary shared by every Statistics method: each call clears it, fills keys data1 to
    /// data3 and hands it to Report, so callers see no leftover fields. It is created only in the
    /// constructor, so Instance must be read once before any static Statistics method runs, or
    /// Clear hits a null reference.
    /// </summary>
    private static Dictionary<string, string> tables;
    /// <summary>
    /// 货币类型
    /// </summary>
    public static MoneyType moneyType;
    /// <summary>
    /// 购买点类型
    /// </summary>
    public static BuyPointType buyPointType = BuyPointType.Non;
    /// <summary>
    /// 敌人波次的状态
    /// </summary>
    public static EnemyBatchState enemyBatchState;
    /// <summary>
    ///  pvp状态
    /// </summary>
    public static PvpState pvpState;
    /// <summary>
    /// 章节进入状态
    /// </summary>
    public static ChapterState chapterState;
    /// <summary>
    /// 改变类型（工厂购物，额外获得，商店购买，商店升级）
    /// </summary>
    public static ChangeType changeType;
    /// <summary>
    /// 改变的道具名字：当工厂购物或者升级的时候有用
    /// </summary>
    public static string changeItemName = string.Empty;
    /// <summary>
    /// 统计记录时间
    /// </summary>
    public static float recordTime;

    private static DataStatistics m_Instance;
    /// <summary>
    /// Built lazily on first read. That first read also creates the shared tables dictionary and
    /// subscribes the level-batch message handlers.
    /// </summary>
    public static DataStatistics Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = new DataStatistics();
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// Subscribes BacthOver to batch-over messages and BatchStart to both trigger-done messages, so
    /// level batch events are reported without callers invoking StatisticsEnemyBatchState directly.
    /// </summary>
    public DataStatistics()
    {
        tables = new Dictionary<string, string>();
		Messenger.AddListener<int, int>("MSG_LEVEL_BATCH_OVER", BacthOver);
		Messenger.AddListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", BatchStart);
		Messenger.AddListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE_SCRIPT", BatchStart);
    }

    /// <summary>
    /// Every statistic funnels through here, passing an event name and the shared dictionary to
    /// ZennebexDataAnalyse.custom.
    /// </summary>
    private static void Report(string eventID, Dictionary<string, string> datas)
    {
        ZennebexDataAnalyse.custom(eventID, datas);
    }

    /// <summary>
    /// Undoes the constructor: it empties the shared dictionary and removes exactly the three
    /// listeners added there, with the same message names and handlers.
    /// </summary>
    public void Dispose()
    {
        tables.Clear();
		Messenger.RemoveListener<int, int>("MSG_LEVEL_BATCH_OVER", BacthOver);
		Messenger.RemoveListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE", BatchStart);
		Messenger.RemoveListener<int, int, int>("MSG_LEVEL_TRIGGER_DONE_SCRIPT", BatchStart);
    }

    public void Init()
    {
    }

    /// <summary>
    /// 统计点击按钮
    /// </summary>
    public static void StatisticsClikButton(string buttonName)
    {
        // Clearing first is required because Dictionary.Add throws on a duplicate key left by an
        // earlier call.
        tables.Clear();
        tables.Add("data1", buttonName);
        Report("regist_button", tables);
    }
    /// <summary>
    /// 统计普通章节进入状态
    /// </summary>
    public static void StatisticsChapterState(ChapterState state, int curLevleId)
    {
        tables.Clear();
        tables.Add("data1", state.ToString());
        tables.Add("data2", curLevleId.ToString());
        // Entering reports zero elapsed time. Any other state reports seconds since recordTime,
        // which callers must set at entry; with recordTime 10 and Time.time 75.5 it sends "65.5".
        if(state == ChapterState.Enter)
        {
            tables.Add("data3", "0");
        }
        else
        {
            tables.Add("data3", (Time.time - recordTime).ToString());
        }
        Report("Level_progress", tables);
    }
    public static void StatisticsEnemyBatchState(EnemyBatchState state, int curLevleId, int enemyBacth)
    {
        tables.Clear();
        tables.Add("data1", state.ToString());
        // The batch index is sent one-based after the level ID, so level 3 with batch 0 sends
        // "3_1". This shares the Level_progress event with chapter entries, and data1 tells them
        // apart.
        tables.Add("data2", curLevleId.ToString() + "_" + (enemyBacth + 1).ToString());
        tables.Add("data3", (Time.time - recordTime).ToString());
        Report("Level_progress", tables);
    }

    /// <summary>
    /// 统计pvp状态
    /// </summary>
    public static void StatisticsPvpInfor(PvpState state, int score, int kill, int death)
    {
        tables.Clear();
        tables.Add("data1", state.ToString());
        tables.Add("data2", score.ToString());
        // Kills and deaths are joined with an underscore, so 5 kills and 2 deaths send "5_2".
        tables.Add("data3", kill.ToString() + "_" + death.ToString());
        Report("PVP", tables);
    }
    /// <summary>
    /// 统计pvp进入状态
    /// </summary>
    public static void StatisticsPvpEnter(ChapterState state)
    {
        tables.Clear();
        tables.Add("data1", state.ToString());
        // Uses the same rule as chapter entry: "0" on Enter, otherwise seconds elapsed since
        // recordTime.
        if (state == ChapterState.Enter)
        {
            tables.Add("data2", "0");
        }
        else
        {
            tables.Add("data2", (Time.time - recordTime).ToString());
        }
        Report("PVP", tables);
    }

    /// <summary>
    /// 统计购买枪械
    /// </summary>
    public static void StatisticsBuyGun(string gunName, int curLevel, int gunCount)
    {
        tables.Clear();
        tables.Add("data1", gunName);
        tables.Add("data2", curLevel.ToString());
        tables.Add("data3", gunCount.ToString());
        Report("get_gun", tables);
    }

    /// <summary>
    /// 统计枪械强化状态
    /// </summary>
    public static void StatisticsStrengthGun(string gunName,int strenLevel,StrenghtType type)
    {
        tables.Clear();
        tables.Add("data1", gunName);
        tables.Add("data2", strenLevel.ToString());
        tables.Add("data3", type.ToString());
        Report("strengthen_gun", tables);
    }
    
    /// <summary>
    /// 统计枪械提升状态
    /// </summary>
    public static void StatisticsUpstartGun(string gunName, int strenLevel, StrenghtType type)
    {
        tables.Clear();
        tables.Add("data1", gunName);
        tables.Add("data2", strenLevel.ToString());
        tables.Add("data3", type.ToString());
        Report("Rising_gun", tables);
    }
    /// <summary>
    /// 统计购买点状态
    /// </summary>
    public static void StatisticsBuyPoint(string name,int curLevel)
    {
        tables.Clear();
        tables.Add("data1", name);
        tables.Add("data2", curLevel.ToString());
        // The buy point type comes from the static buyPointType field rather than a parameter, so
        // callers set it before calling; it defaults to Non.
        tables.Add("data3", buyPointType.ToString());
        Report("buy_paypoint", tables);
    }

    /// <summary>
    /// 统计货币变化
    /// </summary>
    public static void StatisticsMoneyChange(int num)
    {
        tables.Clear();
        tables.Add("data1", moneyType.ToString());
        tables.Add("data2", num.ToString());
        // Money changes read moneyType, changeType and changeItemName from static fields that
        // callers must set first. For the three gun-related change types, the item name is
        // appended after an underscore, as in "BuyGun_" plus changeItemName; other types send the
        // type alone.
        if (changeType == ChangeType.BuyGun || changeType == ChangeType.StrenghtGun || changeType == ChangeType.RisingGun)
        {
            tables.Add("data3", changeType.ToString() + "_" + changeItemName);
        }
        else
        {
            tables.Add("data3", changeType.ToString());
        }
        Report("money_change", tables);
    }

    /// <summary>
    /// 统计道具的变化
    /// </summary>
    public static void StatisticsItemChange(int id, int num)
    {
        tables.Clear();
        tables.Add("data1", id.ToString());
        tables.Add("data2", num.ToString());
        // Unlike money changes, item changes never append changeItemName, even for gun-related
        // change types.
        tables.Add("data3", changeType.ToString());
        Report("item_change", tables);
    }

    /// <summary>
    /// 统计角色的变化
    /// </summary>
    public static void StatisticsRoleChange(string name, int curid, int num)
    {
        tables.Clear();
        tables.Add("data1", name);
        tables.Add("data2", curid.ToString());
        tables.Add("data3", num.ToString());
        Report("get_character", tables);
    }

    /// <summary>
    /// 统计guide de 值
    /// </summary>
    public static void StatisticsGuideChange(int guide)
    {
        tables.Clear();
        tables.Add("data1", guide.ToString());
        Report("guide", tables);
    }

    /// <summary>
    /// 统计无限塔状态
    /// </summary>
    public static void StatisticsEndlessEnemyBatchState(int batch, EnemyBatchState state)
    {
        tables.Clear();
        tables.Add("data1", batch.ToString());
        tables.Add("data2", state.ToString());
        // Elapsed time is measured from the same recordTime used by chapter and PVP events, so
        // entering the endless mode must reset it.
        tables.Add("data3", (Time.time - recordTime).ToString());
        Report("unlimited_progress", tables);
    }

    /// <summary>
    /// 统计无限塔进入状态
    /// </summary>
    public static void StatisticsEndlessEnter(ChapterState state)
    {
        tables.Clear();
        tables.Add("data1", state.ToString());
        // Enter sends "0"; any other state sends seconds since recordTime under the same
        // unlimited_progress event as the batch updates.
        if (state == ChapterState.Enter)
        {
            tables.Add("data2", "0");
        }
        else
        {
            tables.Add("data2", (Time.time - recordTime).ToString());
        }
        Report("unlimited_progress", tables);
    }


    /// <summary>
    /// Reports a Death batch state for the current level, using key2 as the zero-based batch index.
    /// The group ID parameter is not used.
    /// </summary>
    private void BacthOver(int m_batchGroupID,int key2)
    {
        StatisticsEnemyBatchState(EnemyBatchState.Death,LevelSys.Instance.GetCurLevelID(),key2);
    
    }
    /// <summary>
    /// 波次开始
    /// </summary>
    private void BatchStart(int nGroupID, int nFlockID, int nTriggerCount)
    {
        // Handles both trigger-done messages. It reports a Born state, using the flock ID as the
        // zero-based batch index, so flock 2 on level 7 sends "7_3".
        StatisticsEnemyBatchState(EnemyBatchState.Born, LevelSys.Instance.GetCurLevelID(), nFlockID);
    }
}
