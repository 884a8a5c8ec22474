/*
 * Tracks per-level and per-chapter progress for normal levels by combining static config rows with
 * saved local records. The Instance getter builds the singleton and runs Init before handing it
 * out, so every other method can assume the storage models and config lists are loaded. A level
 * with no saved record counts as locked, a state of 0 or more as unlocked, and 1 or more as
 * passed. Stars are the sum of three saved task fields. Chapter rewards are derived from those
 * stars and stored with state 0 for claimable and 1 for claimed.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 普通关卡数据
/// </summary>
public class LevelPatternMgr
{
    static private LevelPatternMgr instance;
    static public LevelPatternMgr Instance {
        get {
            if (instance == null) {
                instance = new LevelPatternMgr();
                instance.Init();
            }
            return instance;
        }
    }
    StorageLevelModel levelModel;
    StorageLevelChapterModel chapterRewardModel;

    List<LevelAttr> AllLevel;
    List<chapterReward> allChapterReward;                                       //所有章节奖励数据
    /// <summary>
    /// Minimum summed stars across a chapter's levels for its reward; for example, five levels at
    /// three stars each reach exactly 15.
    /// </summary>
    int chapterTotalStars = 15;                                                 //章节奖励领取需求的章节总星数
    private void Init() {
        levelModel = LocalStorageMgr.Instance.GetLocalData<StorageLevelModel>(GoodsFactory.Types.TFire_LEVEL);
        chapterRewardModel = LocalStorageMgr.Instance.GetLocalData<StorageLevelChapterModel>(GoodsFactory.Types.TFire_LevelChapter);

        // Config rows are read once here and never reloaded, so the list order is the table's
        // query order.
        AllLevel = ConfigDataHelper.Query<LevelAttr>("select * from " + LevelAttr.tableName);
        allChapterReward = ConfigDataHelper.Query<chapterReward>("select * from " + chapterReward.tableName);
    }

    #region 配置相关
    /// <summary>
    /// 根据ID获取关卡配置文件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public LevelAttr GetConfigLevelAttr(int id){
        int allCount = AllLevel.Count;
        // Scans from the end, so if several rows share an id the last one in list order is
        // returned; null when none match.
        for (int i = allCount -1; i >=0 ; i--) {
            if (AllLevel[i].id == id) {
                return AllLevel[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取最大的已解锁关卡
    /// </summary> 
    public LevelAttr GetHighestUnlockLevel(LevelType type, LevelDiffculty diffculty) {
        int allCount = AllLevel.Count;
        // Reverse scan returns the last matching, unlocked row in list order, so "highest" depends
        // on config rows being ordered by progression.
        for (int i = allCount - 1; i >= 0; i--) {
            if (AllLevel[i].levelType == (int)type && AllLevel[i].difficultyId == (int)diffculty) {
                if (IsLevelUnLock(AllLevel[i].id)) {
                    return AllLevel[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 获取当前普通关卡最大解锁ID
    /// </summary>
    public string GetNormalLevelID() {
        LevelAttr attr = GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal);
        if (attr != null) {
            return attr.id.ToString();
        }else{
            // Falls back to "1" when no normal level of normal difficulty is unlocked.
            return "1";
        }
    }
    #endregion

    #region 关卡是否解锁

    /// <summary>
    /// 根据LevelID获取星数
    /// </summary>
    /// <param name="levelID"></param>
    public int GetStarBylevelID(int levelID) {
        StorageLevelData data = levelModel.GetLocalData(levelID);
        int starNum = 0;                       //总星数
        if (data != null) {
            // For example, task fields 1, 0 and 1 give 2 stars; a level with no record reports 0.
            starNum = data.taskID1 + data.taskID2 + data.taskID3;
        }
        return starNum;
    }

    /// <summary>
    /// 根据LevelID解锁关卡
    /// </summary>
    /// <param name="levelID"></param>
    public  void UnLockLevelByLevelID(int levelID) {
        StorageLevelData modelData = levelModel.GetLocalData(levelID);
        // Creates a record only when one is missing, so an existing record and its pass state or
        // stars are never reset; a new record starts at state 0, unlocked but not passed.
        if (modelData == null) {
            modelData = new StorageLevelData();
            modelData.levelID = levelID;
            modelData.levelState = 0;
            levelModel.AddLocalData(modelData);
        }
    }

    /// <summary>
    /// 根据LevelID判断是否解锁
    /// </summary>
    /// <param name="levelID"></param>
    public bool IsLevelUnLock(int levelID) {
        bool isUnLock = false;
        StorageLevelData modelData = GetStorageLevelData(levelID);
        if (modelData != null) {
            // Any stored state of 0 or above counts as unlocked; a missing record leaves it false
            // unless the debug unlock-all flag is on.
            isUnLock = levelModel.GetLocalData(levelID).levelState >= 0;
        }
        return isUnLock || GM.Instance.IsUnlockAllLevel();
    }

    /// <summary>
    /// 判断关卡是否通关
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool IslevelSuccess(int levelID) {
        bool isSuccess = false;
        StorageLevelData modelData = GetStorageLevelData(levelID);
        if (modelData != null) {
            // Passed means state 1 or higher; a merely unlocked level at state 0 returns false.
            isSuccess = modelData.levelState >= 1;     //*****通关标记****
        }
        return isSuccess;
    }

    /// <summary>
    /// 判断章节是否解锁
    /// </summary>
    /// <param name="chapterID"></param>
    public bool IsLevelChapterUnLock(int chapterID) {
        int allCount = AllLevel.Count;
        // Returns true as soon as any level of the chapter is unlocked, regardless of its type or
        // difficulty.
        for (int i = 0; i < allCount; i++) {
            if (AllLevel[i].chapter == chapterID) {
                if (IsLevelUnLock(AllLevel[i].id)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 判断难度是否解锁
    /// </summary>
    /// <param name="diffcultyID"></param>
    public bool IsLevelDiffcultyUnLock(int diffcultyID) {
        int allCount = AllLevel.Count;
        for (int i = 0; i < allCount; i++) {
            if (AllLevel[i].difficultyId == diffcultyID) {
                if (IsLevelUnLock(AllLevel[i].id)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 按难度获取关卡配置
    /// </summary> 
    public List<LevelAttr> GetLevelAttrByDiffcultyID(int levelType,int chapterID, int diffcultyID) {
        List<LevelAttr> list = new List<LevelAttr>();
        int allCount = AllLevel.Count;
        for (int i = 0; i < allCount; i++) {
            if (AllLevel[i].difficultyId == diffcultyID && AllLevel[i].chapter == chapterID && AllLevel[i].levelType == levelType) {
                list.Add(AllLevel[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// 解锁关卡：传进来解锁的前几条数据(测试用)
    /// </summary>
    public void UnLockLevel(int row) {
        // Takes the first row entries in config order; row must not exceed the number of config
        // levels or the indexing throws.
        for (int i = 0; i < row; i++) {
            StorageLevelData modelData = new StorageLevelData();
            modelData.levelID = AllLevel[i].id;
            modelData.levelState = 0;
            levelModel.AddLocalData(modelData);
            // Dependents are unlocked here only if this level already counts as passed.
            UnLockLevelByUnlockID(modelData.levelID);               //依赖:谁启用谁解锁
        }
    }

    /// <summary>
    /// 依赖关卡解锁关卡：依赖:谁启用谁解锁
    /// 			
    /// </summary>
    /// <param name="successLevelID">依赖关卡</param>
    public void UnLockLevelByUnlockID(int successLevelID) {
        int allCount = AllLevel.Count;
        for (int i = 0; i < allCount; i++) {
            // Only the unlock1 field is compared, and the dependent is unlocked only once the
            // level it names has been passed.
            if (AllLevel[i].unlock1 == successLevelID && IslevelSuccess(AllLevel[i].unlock1)) {
                UnLockLevelByLevelID(AllLevel[i].id);
            }
        }
    }
    #endregion

    #region 关卡数据
    /// <summary>
    /// 返回关卡数据：关卡星级，通关状态
    /// </summary>
    /// <param name="levelID"></param>
    public StorageLevelData GetStorageLevelData(int levelID) {
        StorageLevelData data = levelModel.GetLocalData(levelID);
        
        return data;
    }

    /// <summary>
    /// 修改关卡数据：关卡星级，通关状态
    /// </summary>
    public void SetLevelData(int levelID, ObscuredInt star1, ObscuredInt star2, ObscuredInt star3, ObscuredInt levelState) {
        StorageLevelData modelData = GetStorageLevelData(levelID);
        // Without an existing record nothing is saved, though the log line below still runs, so
        // the level must be unlocked first.
        if (modelData != null) {
            // Each star slot keeps its best value: stored 1 and new 0 stays 1, stored 0 and new 1
            // becomes 1. The level state, by contrast, is overwritten unconditionally.
            modelData.taskID1 = star1 <= modelData.taskID1 ? modelData.taskID1 : star1;
            modelData.taskID2 = star2 <= modelData.taskID2 ? modelData.taskID2 : star2;
            modelData.taskID3 = star3 <= modelData.taskID3 ? modelData.taskID3 : star3;
            modelData.levelState = levelState;
            modelData.Save();
        }
        LuaInterface.Debugger.Log("关卡通关:" + levelID  + "    关卡状态:" + levelState);
        
    }
    #endregion

    #region 关卡奖励
    /// <summary>
    /// 解锁奖励：遍历所有奖励，如果关卡全部解锁，则解锁奖励
    /// </summary>
    public void UnLockChapterReward() {
        int allCount = allChapterReward.Count;
        for (int i = 0; i < allCount; i++) {
            // Reevaluated from scratch for every reward row on each call.
            bool isReward = true;                   //所有关卡是否解锁相同
            int totalStars = 0;                     //章节总星数

            int allLevelCount = AllLevel.Count;
            for (int n = 0; n < allLevelCount; n++) {
                if (AllLevel[n].difficultyId == allChapterReward[i].difficultyId
                    && AllLevel[n].chapter == allChapterReward[i].chapterId) {
                    // A single locked level in the chapter and difficulty stops the scan and
                    // blocks the reward; level type is not considered.
                    if (IsLevelUnLock(AllLevel[n].id) == false) {
                        isReward = false;
                        break;
                    }else{
                        totalStars += GetStarBylevelID(AllLevel[n].id);
                    }
                }
            }
            //如果所有关卡都已解锁且总星数达到领取星数
            if (isReward && totalStars >= chapterTotalStars) {
                // Registered at state 0, claimable; CanGetChapterReward and GetChapterReward read
                // and update this entry.
                chapterRewardModel.AddLocalData(allChapterReward[i].chapterId, allChapterReward[i].difficultyId, 0);                /***可领取状态***/
            }
        }
    }
    /// <summary>
    /// 获取章节奖励数据
    /// </summary>
    public chapterReward GetChapterRewardData(int chapter,int diffcult){
        // The first row matching both chapter and difficulty wins; null when none match.
        for (int i = 0; i < allChapterReward.Count; i++) {
            if (diffcult == allChapterReward[i].difficultyId &&
                chapter == allChapterReward[i].chapterId) {
                return allChapterReward[i];
            }
        }
        return null;
    }

    /// <summary>是否能领取章节奖励</summary>
    /// <returns>-1无该章节  0能 1不能</returns>
    public int CanGetChapterReward(int chapter, int diffcult){
        // Returns the stored state (0 claimable, 1 claimed), or -1 when UnLockChapterReward never
        // registered this chapter and difficulty.
        StorageLevelChapterData data = chapterRewardModel.GetLocalData(chapter, diffcult); 
        if (data != null) {
            return data.CompoleteState;
        }
        return -1;
    }

    /// <summary>
    /// 领取章节奖励
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="diffcult"></param>
    public void GetChapterReward(int chapter,int diffcult) {
        StorageLevelChapterData data = chapterRewardModel.GetLocalData(chapter, diffcult);
        if (data != null) {
            // Only marks the reward as claimed and saves it; granting items is left to the caller,
            // and nothing happens without a record.
            data.CompoleteState = 1;
            data.Save();
        }
    }
    #endregion

}
