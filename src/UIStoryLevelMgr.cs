/*
 * Drives the story level-select screen as a lazily created singleton. One of two LoadUI overloads
 * asks UIManager for the level prefab, and its callback stores the view, picks a starting level,
 * fills the chapter map, info panel and currency bar, and then attaches the click handlers. Later
 * clicks only change curLevelAttr, curDiffculty and curChapter and redraw from them. Closing
 * detaches the handlers, releases the view and clears the singleton, so the next Instance access
 * builds a fresh manager. Level data, unlock state and stars all come from LevelPatternMgr.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 剧情关卡图管理
/// </summary>
public class UIStoryLevelMgr
{
    /// <summary>
    /// Set back to null in CloseSelf, so each opening of the screen works with a new manager and
    /// its fields start at their defaults.
    /// </summary>
    private static UIStoryLevelMgr instance;
    /// <summary>
    /// Stored by LoadUI and invoked once the prefab has loaded, before the view is filled.
    /// </summary>
    private System.Action OnLoadFinish;
    /// <summary>
    /// True from the first LoadUI call until CloseSelf. While it is set, further LoadUI calls only
    /// replace the callback and do not load the prefab again.
    /// </summary>
    bool isExist = false;

    UIStoryLevel StoryLevel;

    LevelAttr curLevelAttr;
    LevelDiffculty curDiffculty;
    /// <summary>
    /// Chapter number currently shown. The arrow handlers move it by one, and the difficulty
    /// buttons keep it.
    /// </summary>
    int curChapter;
    /// <summary>
    /// Touch position recorded on press, compared with the release position to decide the swipe
    /// direction, then reset to zero.
    /// </summary>
    Vector2 pressPos;

    public static UIStoryLevelMgr Instance
    {
        get
        {
            if (instance == null)
                instance = new UIStoryLevelMgr();
            return instance;
        }
    }

    /// <summary>
    /// Opens the screen on a given level. The level is looked up before the isExist check, so a
    /// repeat call while open still replaces curLevelAttr without redrawing.
    /// </summary>
    public void LoadUI(System.Action finish, int levelID)
    {
        curLevelAttr = LevelPatternMgr.Instance.GetConfigLevelAttr(levelID);
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Level", OnGotoStoryLevel);
    }

    void OnGotoStoryLevel(UIBase obj)
    {
        // The cast yields null if the loaded view is not a UIStoryLevel, and the calls below
        // expect it to be set.
        StoryLevel = obj as UIStoryLevel;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }

        // Must run before AddEvent and the broadcast, because listeners of the load-finished
        // message may read the filled view.
        SetCurLevelAbout();
        StoryLevel.top.SetReturn(ReturnMain);
        StoryLevel.top.RefreshGold(CurrencyMgr.Instance.Gold);
        StoryLevel.top.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        AddEvent();
        Messenger.Broadcast<string>(MessageKey.MSG_LOAD_LEVEL_FINISH, MessageKey.MSG_LOAD_LEVEL_FINISH);
    }

    /// <summary>
    /// 设置当前关卡相关信息
    /// </summary>
    void SetCurLevelAbout()
    {
        // With no level attribute nothing is drawn and no difficulty button is switched on.
        if (curLevelAttr != null)
        {
            // The difficulty id is cast directly to the enum, so a value matching none of the
            // three cases leaves every difficulty button unchanged.
            curDiffculty = (LevelDiffculty)curLevelAttr.difficultyId;
            curChapter = curLevelAttr.chapter;
            List<LevelAttr> list = GetChapterByDiffcultyID(curLevelAttr.chapter, curLevelAttr.difficultyId);
            ShowLevelList(list);
            ShowInfo();
            ShowSelectEffect();

            switch (curDiffculty)
            {
                case LevelDiffculty.Level_Normal:
                    StoryLevel.chapterMap.btnNormal.Set(true);
                    break;
                case LevelDiffculty.Level_Trouble:
                    StoryLevel.chapterMap.btnTrouble.Set(true);
                    break;
                case LevelDiffculty.Level_Hell:
                    StoryLevel.chapterMap.btnHell.Set(true);
                    break;
            }
        }
    }

    /// <summary>
    /// 从主界面里点进去
    /// </summary>
    /// <param name="finish"></param>
    public void LoadUI(System.Action finish)
    {
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Level", OnLoadUIStoryLevel);
    }

    void OnLoadUIStoryLevel(UIBase obj)
    {
        StoryLevel = obj as UIStoryLevel;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }

        // Starts from the highest unlocked Normal level. A nextLevel of zero or less marks the end
        // of the Normal line.
        LevelAttr maxUnlockLevel = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Normal);
        if (maxUnlockLevel.nextLevel <= 0)
        {
            //普通关卡已经打通了
            if (LevelPatternMgr.Instance.IslevelSuccess(maxUnlockLevel.id))
            {
                maxUnlockLevel = LevelPatternMgr.Instance.GetHighestUnlockLevel(LevelType.Level_Normal_Type, LevelDiffculty.Level_Trouble);
            }
        }
        curLevelAttr = maxUnlockLevel;
        SetCurLevelAbout();
        StoryLevel.top.SetReturn(ReturnMain);
        StoryLevel.top.RefreshGold(CurrencyMgr.Instance.Gold);
        StoryLevel.top.RefreshDiamond(CurrencyMgr.Instance.Diamond);
        AddEvent();
        Messenger.Broadcast<string>(MessageKey.MSG_LOAD_LEVEL_FINISH, MessageKey.MSG_LOAD_LEVEL_FINISH);
    }

    /// <summary>
    /// Every handler is attached with +=, so a second call without RemoveEvent would fire each
    /// handler twice. The isExist guard keeps this to one call per opening.
    /// </summary>
    void AddEvent()
    {
        UIEventListener.Get(StoryLevel.chapterMap.btnNormal.gameObject).onClick += ShowNormal;
        UIEventListener.Get(StoryLevel.chapterMap.btnTrouble.gameObject).onClick += ShowTrouble;
        UIEventListener.Get(StoryLevel.chapterMap.btnHell.gameObject).onClick += ShowHell;

        UIEventListener.Get(StoryLevel.chapterMap.btnLefArrow.gameObject).onClick += ShowPreChapter;
        UIEventListener.Get(StoryLevel.chapterMap.btnRightArrow.gameObject).onClick += ShowNextChapter;

        UIEventListener.Get(StoryLevel.btnBattle.gameObject).onClick += GotoBattle;
        UIEventListener.Get(StoryLevel.txtChapterReward.gameObject).onClick += ShowChapterReward;

        for (int i = 0; i < StoryLevel.chapterMap.mapItems.Length; ++i)
        {
            UIEventListener.Get(StoryLevel.chapterMap.mapItems[i].gameObject).onClick += SelectLevel;
        }
    }

    /// <summary>
    /// Mirrors AddEvent handler for handler. Any handler added there has to be removed here as
    /// well.
    /// </summary>
    void RemoveEvent()
    {
        UIEventListener.Get(StoryLevel.chapterMap.btnNormal.gameObject).onClick -= ShowNormal;
        UIEventListener.Get(StoryLevel.chapterMap.btnTrouble.gameObject).onClick -= ShowTrouble;
        UIEventListener.Get(StoryLevel.chapterMap.btnHell.gameObject).onClick -= ShowHell;

        UIEventListener.Get(StoryLevel.chapterMap.btnLefArrow.gameObject).onClick -= ShowPreChapter;
        UIEventListener.Get(StoryLevel.chapterMap.btnRightArrow.gameObject).onClick -= ShowNextChapter;
        UIEventListener.Get(StoryLevel.btnBattle.gameObject).onClick -= GotoBattle;

        UIEventListener.Get(StoryLevel.txtChapterReward.gameObject).onClick -= ShowChapterReward;

        for (int i = 0; i < StoryLevel.chapterMap.mapItems.Length; ++i)
        {
            UIEventListener.Get(StoryLevel.chapterMap.mapItems[i].gameObject).onClick -= SelectLevel;
        }
    }

    void PressChapter(GameObject go, bool state)
    {
        if (state)
        {
            pressPos = UICamera.currentTouch.pos;
        }
        else
        {
            // A positive x difference means the finger ended left of where it started, which shows
            // the next chapter. Any other result, including no movement, shows the previous one.
            if ((pressPos - UICamera.currentTouch.pos).x > 0)
            {
                ShowNextChapter(null);
            }
            else
            {
                ShowPreChapter(null);
            }
            pressPos = Vector2.zero;
        }
    }

	/// <summary>
	/// 进入战斗
	/// </summary>
	/// <param name="go"></param>
	void GotoBattle(GameObject go)
    { 
		// Time and the enter statistic are recorded on every press, before the unlock check, so
		// presses on locked levels are counted too.
		DataStatistics.recordTime = (float)UnityEngine.Time.time;
		DataStatistics.StatisticsChapterState(ChapterState.Enter, LevelSys.Instance.GetCurLevelID());
		if (IsLevelUnlock(curLevelAttr.id))
        {
            // An unlocked level with no level data name is not entered; a coming-soon tip is shown
            // instead.
            if (!string.IsNullOrEmpty(curLevelAttr.levelDataName))
            {
                // The screen closes before the scene switch, so its handlers and singleton are
                // already released.
                CloseSelf();
                LevelSys.Instance.GotoScene(curLevelAttr.id);
            }
            else
            {
                TipMgr.Instance.setTipInfo("敬请期待");
            }
        }
        else
        {
            // Reports the first prerequisite level that has no stars, checking unlock1 before
            // unlock2. If neither has an id above zero and no stars, no tip is shown.
            if (curLevelAttr.unlock1 > 0
                && LevelPatternMgr.Instance.GetStarBylevelID(curLevelAttr.unlock1) <= 0)//解锁关卡1
            {
                LevelAttr attr = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(curLevelAttr.unlock1);
                TipMgr.Instance.setTipInfo("通关 " + attr.name + " 解锁");
            }
            else if (curLevelAttr.unlock2 > 0
                && LevelPatternMgr.Instance.GetStarBylevelID(curLevelAttr.unlock2) <= 0)//解锁关卡2
            {
                LevelAttr attr = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(curLevelAttr.unlock2);
                TipMgr.Instance.setTipInfo("通关 " + attr.name + " 解锁");
            }
        }
    }

    void SelectLevel(GameObject go)
    {
        // Each map item carries its own LevelAttr, which becomes the selection without changing
        // chapter or difficulty.
        curLevelAttr = go.GetComponent<UIChapterMapItem>().levelAttr;
        ShowInfo();
        ShowSelectEffect();
    }

    void ShowSelectEffect()
    {
        for (int i = 0; i < StoryLevel.chapterMap.mapItems.Length; ++i)
        {
            // Items are matched to the selection with ==. If none matches, the select effect and
            // sprites keep their previous state.
            if (StoryLevel.chapterMap.mapItems[i].levelAttr == curLevelAttr)
            {
                if (IsLevelUnlock(curLevelAttr.id))
                {
                    // An unlocked selection gets the effect moved onto its item, while a locked
                    // one shows the item's own selected sprite and hides the effect.
                    StoryLevel.chapterMap.effectSelect.SetActive(true);
                    StoryLevel.chapterMap.effectSelect.transform.localPosition = StoryLevel.chapterMap.mapItems[i].transform.localPosition;
                    StoryLevel.chapterMap.mapItems[i].ShowSelSprite(false);
                }
                else
                {
                    StoryLevel.chapterMap.mapItems[i].ShowSelSprite(true);
                    StoryLevel.chapterMap.effectSelect.SetActive(false);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 得到章节的文字
    /// </summary>
    /// <param name="chapterID"></param>
    /// <returns></returns>
    string GetChapterText(int chapterID)
    {
        // Chapters 1 to 4 get their own label. Every other value, including 0 or negatives, falls
        // to the final-chapter label.
        switch (chapterID)
        {
            case 1:
                return "第一章";
            case 2:
                return "第二章";
            case 3:
                return "第三章";
            case 4:
                return "第四章";
            default:
                return "最终章";
        }
    }

    void ShowInfo()
    {
        StoryLevel.chapterInfo.SetLevelInfo(curLevelAttr.name, curLevelAttr.levelDescription, curLevelAttr.sceneIcon);
        StoryLevel.lblGoldNum.text = curLevelAttr.rewardGold.ToString();
        StoryLevel.lblExpNum.text = curLevelAttr.rewardExp.ToString();
        StoryLevel.chapterMap.lblChapter.text = GetChapterText(curLevelAttr.chapter);
        StoryLevel.chapterMap.lblChapterName.text = curLevelAttr.name;

        // With no stored data for the level, all three targets show as not achieved. Otherwise
        // each star is lit when the matching taskID is above zero.
        StorageLevelData storageLevelData = LevelPatternMgr.Instance.GetStorageLevelData(curLevelAttr.id);
        if (storageLevelData != null)
        {
            StoryLevel.threeTarget[0].SetStar(storageLevelData.taskID1 > 0, curLevelAttr.mission1explain);
            StoryLevel.threeTarget[1].SetStar(storageLevelData.taskID2 > 0, curLevelAttr.mission2explain);
            StoryLevel.threeTarget[2].SetStar(storageLevelData.taskID3 > 0, curLevelAttr.mission3explain);
        }
        else
        {
            StoryLevel.threeTarget[0].SetStar(false, curLevelAttr.mission1explain);
            StoryLevel.threeTarget[1].SetStar(false, curLevelAttr.mission2explain);
            StoryLevel.threeTarget[2].SetStar(false, curLevelAttr.mission3explain);
        }

        int rewardID = curLevelAttr.randomReward;
        DropConfig dropConfig;
        Items items;
        // Only the drop config's id1 item is shown as the random reward. A rewardID of zero or
        // less hides the reward icon and clears its name.
        if (rewardID > 0)
        {
            dropConfig = ConfigDataHelper.GetConfigDataById<DropConfig>(DropConfig.tableName, rewardID);
            items = ConfigDataHelper.GetConfigDataById<Items>(Items.tableName, dropConfig.id1);
            StoryLevel.lblRandomRewardName.text = items.name;
            StoryLevel.txtReandomReward.gameObject.SetActive(true);
            UIHelper.SetTexture(StoryLevel.txtReandomReward, items.pic, false);
        }
        else
        {
            StoryLevel.lblRandomRewardName.text = string.Empty;
            StoryLevel.txtReandomReward.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills map items in list order and hides the rest. Stars are added up only for unlocked
    /// levels, and the total is shown against three per listed level, so 4 levels with stars 3, 2,
    /// 0 (locked) and 0 (locked) shows "5/12".
    /// </summary>
    void ShowLevelList(List<LevelAttr> levelList)
    {
        int numStar = 0;
        int count = levelList.Count;
        for (int i = 0; i < count; ++i)
        {
            // Levels beyond the number of map items are not drawn.
            if (i >= StoryLevel.chapterMap.mapItems.Length)
            {
                break;
            }
            StoryLevel.chapterMap.mapItems[i].gameObject.SetActive(true);
            bool isUnlock = IsLevelUnlock(levelList[i].id);
            if (isUnlock)
            {
                int star = GetLevelStar(levelList[i].id);
                numStar += star;
                StoryLevel.chapterMap.mapItems[i].SetUnLock(levelList[i], star);            
            }
            else
            {
                StoryLevel.chapterMap.mapItems[i].SetLock(levelList[i]);
            }
            if (i > 0)
            {
                // The link from the previous item to this one is drawn according to whether this
                // level is unlocked.
                StoryLevel.chapterMap.mapItems[i - 1].SetLineState(StoryLevel.chapterMap.mapItems[i], isUnlock);
            }
        }
        for (int i = count; i < StoryLevel.chapterMap.mapItems.Length; ++i)
        {
            StoryLevel.chapterMap.mapItems[i].gameObject.SetActive(false);
        }

        StoryLevel.lblStarNum.text = numStar + "/" + count * 3;

        // The mask is reset to fully opaque and then faded to zero over one second, so each redraw
        // of the list fades in.
        StoryLevel.chapterMap.sprMask.alpha = 1;
        TweenAlpha.Begin(StoryLevel.chapterMap.sprMask.gameObject, 1, 0);
    }

    void ShowNextChapter(GameObject go)
    {
        // The chapter changes only if the next chapter has levels at the current difficulty, so
        // pressing past the last chapter does nothing.
        List<LevelAttr> list = GetChapterByDiffcultyID(curChapter + 1, (int)curDiffculty);
        if (list.Count > 0)
        {
            curChapter++;
            // The chapter opens on its furthest unlocked level.
            curLevelAttr = GetLastUnlockLevel(list);
            ShowInfo();
            ShowLevelList(list);
            ShowSelectEffect();
        }
    }

    void ShowPreChapter(GameObject go)
    {
        List<LevelAttr> list = GetChapterByDiffcultyID(curChapter - 1, (int)curDiffculty);
        if (list.Count > 0)
        {
            curChapter--;
            curLevelAttr = GetLastUnlockLevel(list);
            ShowInfo();
            ShowLevelList(list);
            ShowSelectEffect();
        }
    }

    /// <summary>
    /// ShowHell, ShowTrouble and ShowNormal follow the same steps. They react only when the
    /// difficulty actually changes. If the current chapter has no levels at the new difficulty,
    /// curLevelAttr and the info panel stay as they were, while the map hides every item and shows
    /// "0/0".
    /// </summary>
    void ShowHell(GameObject go)
    {
        if (curDiffculty != LevelDiffculty.Level_Hell)
        {
            curDiffculty = LevelDiffculty.Level_Hell;
            List<LevelAttr> list = GetChapterByDiffcultyID(curChapter, (int)curDiffculty);
            if (list.Count > 0)
            {
                curLevelAttr = GetLastUnlockLevel(list);
                ShowInfo();
            }
            ShowLevelList(list);
            ShowSelectEffect();
        }
    }

    void ShowTrouble(GameObject go)
    {
        if (curDiffculty != LevelDiffculty.Level_Trouble)
        {
            curDiffculty = LevelDiffculty.Level_Trouble;
            List<LevelAttr> list = GetChapterByDiffcultyID(curChapter, (int)curDiffculty);
            if (list.Count > 0)
            {
                curLevelAttr = GetLastUnlockLevel(list);
                ShowInfo();
            }
            ShowLevelList(list);
            ShowSelectEffect();
        }
    }

    void ShowNormal(GameObject go)
    {
        if (curDiffculty != LevelDiffculty.Level_Normal)
        {
            curDiffculty = LevelDiffculty.Level_Normal;
            List<LevelAttr> list = GetChapterByDiffcultyID(curChapter, (int)curDiffculty);
            if (list.Count > 0)
            {
                curLevelAttr = GetLastUnlockLevel(list);
                ShowInfo();
            }
            ShowLevelList(list);
            ShowSelectEffect();
        }
    }

    void ReturnMain()
    {
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }

    /// <summary>
    /// Can run from both the return button and GotoBattle. The view is closed only if it exists,
    /// but isExist is always cleared so the next LoadUI reloads the prefab.
    /// </summary>
    void CloseSelf()
    {
        RemoveEvent();
        if (StoryLevel != null)
        {
            StoryLevel.Close(20);
            StoryLevel = null;
            instance = null;
        }
        isExist = false;
    }

    /// <summary>
    /// 关卡是否解锁
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool IsLevelUnlock(int levelID)
    {
        return LevelPatternMgr.Instance.IsLevelUnLock(levelID);
    }

    public List<LevelAttr> GetChapterByDiffcultyID(int chapterID, int diffcultID)
    {
        // The first argument is always 1, so only levels of that kind are listed here.
        return LevelPatternMgr.Instance.GetLevelAttrByDiffcultyID(1, chapterID, diffcultID);
    }

    public int GetLevelStar(int levelID)
    {
        return LevelPatternMgr.Instance.GetStarBylevelID(levelID);
    }

    /// <summary>
    /// 得到现有章节里最近解锁的关卡
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public LevelAttr GetLastUnlockLevel(List<LevelAttr> list)
    {
        for (int i = list.Count - 1; i >= 0; --i)
        {
            if (IsLevelUnlock(list[i].id))
            {
                return list[i];
            }
        }
        return list[0];
    }

    void ShowChapterReward(GameObject go)
    {
        //取得奖励
        chapterReward crw = LevelPatternMgr.Instance.GetChapterRewardData(curChapter, (int)curDiffculty);
        Reward reward = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, crw.rewardId);
        // A result of -1 shows a view-only preview, 0 grants the goods and records the claim, and
        // 1 shows the reward as already claimed. Any other value does nothing.
        int result = LevelPatternMgr.Instance.CanGetChapterReward(curChapter, (int)curDiffculty);
        switch (result)
        {
            case -1:
                {
                    UIRewardMgr.Instance.LoadUIByReward(reward, false, "章节满星可获得以下奖励", UIRewardMgr.ShowState.ViewReward);
                    break;
                }
            case 0:
                {
                    UIRewardMgr.Instance.LoadUIByReward(reward, true, string.Empty, UIRewardMgr.ShowState.Get);
                    // Goods are added before the claim is recorded with LevelPatternMgr.
                    GoodsFactory.AddGoods(GoodsFactory.RewardConvertGoods(reward));
                    LevelPatternMgr.Instance.GetChapterReward(curChapter, (int)curDiffculty);
                    break;
                }
            case 1:
                {
                    UIRewardMgr.Instance.LoadUIByReward(reward, false, string.Empty, UIRewardMgr.ShowState.Got);
                    break;
                }
        }
    }
}
