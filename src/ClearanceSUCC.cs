/*
 * Fills the level-success panel once. Awake looks up the three mission rows, four reward slots and
 * five drop slots under fixed child paths, and wires the exit and next-level buttons. UpdateUI
 * then writes star sprites, mission texts, gold and experience totals and dropped items from the
 * current level's play mode. InitData adds extra gold and experience to those totals, and Show
 * toggles the panel and plays the win sound. The labels are written only from Awake, so InitData
 * counts only if it runs before the panel's first activation; Unity calls Awake on an inactive
 * object when it is first activated, which Show(true) does.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 过关成功UI
/// </summary>
public class ClearanceSucc : MonoBehaviour
{
    /// <summary>
    /// One mission row. Its star sprite shows whether that mission was completed.
    /// </summary>
    public class TaskItem
    {
        public Transform trans;
        public UISprite star;
        public UILabel text;
    }

    /// <summary>
    /// One fixed reward slot. UpdateUI fills only the first two, with gold and experience counts.
    /// </summary>
    private class RawardItem
    {
        public Transform trans;
        public UISprite icon;
        public UILabel itemNum;
    }


    /// <summary>
    /// One drop slot. It is activated only when the matching drop entry has a positive count.
    /// </summary>
    private class RawardItemGood
    {
        public Transform trans;
        public UITexture txtSpecialReward;
        public UILabel lblSpecialReward;
    }


    /// <summary>
    /// Grid that lays out the drop slots. It is repositioned after slots are toggled.
    /// </summary>
    private UIGrid gridRaward;
    /// <summary>
    /// Bonus gold and experience added on top of the level's configured rewards. Both stay zero
    /// unless InitData sets them.
    /// </summary>
    private int extraGold = 0;
    private int extraExp = 0;
    List<TaskItem> taskItems = new List<TaskItem>();
    List<RawardItemGood> rawardItemGoods = new List<RawardItemGood>();
    List<RawardItem> rawardItems = new List<RawardItem>();

    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (bShow)
        {
            SoundMgr.Instance.PlayClip("Win");
        }
    }

    public void InitData(int gold, int exp)
    {
        extraGold = gold;
        extraExp = exp;
    }
    
    /// <summary>
    /// Each list is cleared first, so a repeated call doesn't append duplicate slots. Child paths
    /// are numbered from 1, so item1 to item3 map to list indices 0 to 2.
    /// </summary>
    private void InitComp()
    {
        taskItems.Clear();

        for (int i = 1; i <= 3; i++)
        {
            TaskItem item = new TaskItem();
            string strName = string.Format("task/item{0}", i);

            item.trans = UIHelper.Child(transform, strName);
            item.star = UIHelper.SubComponentGet<UISprite>(item.trans, "state1");
            item.text = UIHelper.SubComponentGet<UILabel>(item.trans, "text");

            taskItems.Add(item);
        }

        rawardItems.Clear();
            
        for(int i = 1;i <= 4;i++)
        {
            RawardItem item = new RawardItem();
            string strName = string.Format("rewardcontainer/reward/item{0}", i);
            item.trans = UIHelper.Child(transform, strName);
			item.icon = UIHelper.SubComponentGet<UISprite> (item.trans, "icon");
			item.itemNum = UIHelper.SubComponentGet<UILabel>(item.trans, "num");
			
            rawardItems.Add(item);
        }

        rawardItemGoods.Clear();
        for (int i = 1; i <= 5; i++)
        {
            RawardItemGood item = new RawardItemGood();
            string strName = string.Format("rewardcontainer/dropitem/itemReward{0}", i);
            item.trans = UIHelper.Child(transform, strName);
            item.txtSpecialReward = UIHelper.SubComponentGet<UITexture>(item.trans, "Texture");
            item.lblSpecialReward = UIHelper.SubComponentGet<UILabel>(item.trans, "Label");

            rawardItemGoods.Add(item);
        }
        gridRaward = UIHelper.SubComponentGet<UIGrid>(transform, "rewardcontainer/dropitem");

		UIHelper.AddClickCallback(transform, "btns/exit", OnClickExit);
		UIHelper.AddClickCallback(transform, "btns/nextlevel", OnClickNextLevel);

        // With no next level (nextLevel zero or negative), the next-level button is hidden and the
        // button grid is laid out again without it.
        if(LevelSys.Instance.GetCurLevelAttr().nextLevel <= 0)
        {
            transform.Find("btns/nextlevel").gameObject.SetActive(false);

            var grid = UIHelper.SubComponentGet<UIGrid>(transform, "btns");
            grid.repositionNow = true;
            grid.Reposition();
        }
		
    }
	/// <summary>
	/// Records an exit statistic according to level type before leaving for scene 0. Normal levels
	/// log a chapter state with the level ID; other types log the endless statistic.
	/// </summary>
	private void OnClickExit(GameObject go)
	{
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Normal_Type)
        {
            DataStatistics.StatisticsChapterState(ChapterState.Exite, LevelSys.Instance.GetCurLevelID());
        }
        else
        {
            DataStatistics.StatisticsEndlessEnter(ChapterState.Exite);
        }
        HallSys.Instance.GotoScene(0);
	}
    /// <summary>
    /// Logs the enter statistic for the next level before checking whether it can be entered. A
    /// locked next level shows a tip naming the first uncleared prerequisite, checking unlock1
    /// before unlock2. If neither applies, nothing happens.
    /// </summary>
    private void OnClickNextLevel(GameObject go)
    {
        DataStatistics.recordTime = Time.time;
        DataStatistics.StatisticsChapterState(ChapterState.Enter, LevelSys.Instance.GetCurLevelAttr().nextLevel);

        LevelAttr levelData = ConfigDataHelper.GetConfigDataById<LevelAttr>(LevelAttr.tableName, LevelSys.Instance.GetCurLevelAttr().nextLevel);
        if (LevelPatternMgr.Instance.IsLevelUnLock(levelData.id))
            LevelSys.Instance.GotoScene(LevelSys.Instance.GetCurLevelAttr().nextLevel);
        else if (levelData.unlock1 > 0 && LevelPatternMgr.Instance.GetStarBylevelID(levelData.unlock1) <= 0)
        {
            // A prerequisite with a star count of zero or less counts as not cleared. Its name
            // from the level table fills the tip.
            LevelAttr tmp = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(levelData.unlock1);

            TipMgr.Instance.setTipInfo("通过 " + tmp.name + " 解锁");
        }
        else if (levelData.unlock2 > 0 && LevelPatternMgr.Instance.GetStarBylevelID(levelData.unlock2) <= 0)
        {
            LevelAttr tmp = SqliteMgr.Instance.GetTable<LevelAttr>(LevelAttr.tableName).Query(levelData.unlock2);

            TipMgr.Instance.setTipInfo("通过 " + tmp.name + " 解锁");
        }
    }

    void Awake()
    {
        InitComp();
        UpdateUI();
    }
    
    /// <summary>
    /// Derives every label from LevelSys state. If LevelSys.Instance is null, nothing is written
    /// and the prefab's values stay.
    /// </summary>
    void UpdateUI()
    {
        LevelSys pInst = LevelSys.Instance;
        if(pInst != null)
        {
            LevelAttr levelAttr = pInst.GetCurLevelAttr();
            // Mission rows are filled only when the play mode has a three-star component;
            // otherwise stars and texts keep their prefab values.
            LevelMissionComp compMission = pInst.GetPlayMode().GetComponent<LevelMissionComp>(ModeComponentType.COMP_THREESTAR);
            if(compMission != null)
            {
                taskItems[0].star.spriteName = compMission.GetMissionComplete(levelAttr.mission1) ? "xingxing" : "xingxing1";
                taskItems[1].star.spriteName = compMission.GetMissionComplete(levelAttr.mission2) ? "xingxing" : "xingxing1";
                taskItems[2].star.spriteName = compMission.GetMissionComplete(levelAttr.mission3) ? "xingxing" : "xingxing1";

                taskItems[0].text.text = levelAttr.mission1explain;
                taskItems[1].text.text = levelAttr.mission2explain;
                taskItems[2].text.text = levelAttr.mission3explain;
            }

            // Example: rewardGold 100 with extraGold 50 gives the label "X150". Experience follows
            // the same rule in the second slot.
            int gold = levelAttr.rewardGold + extraGold;
            int exp = levelAttr.rewardExp + extraExp;
            rawardItems[0].itemNum.text = "X" + gold.ToString();
            rawardItems[1].itemNum.text = "X" + exp.ToString();
            


			LevelStorageComp compStorage = pInst.GetPlayMode().GetComponent<LevelStorageComp>(ModeComponentType.COMP_STORAGE);
			// Drop slot i mirrors drop entry i. An entry whose item lookup returns null, or whose
			// count is zero or less, is skipped and its slot is left as it was.
			if(compStorage.GetCurDropItemCount() > 0)
			{
				for(int i = 0;i < compStorage.GetCurDropItemCount();i++)
				{
                    Items item = compStorage.GetDropItem(compStorage.dropGoods[i]);
					if(item != null)
					{
						if((int)compStorage.dropGoods[i].Number <= 0)
							continue;
						
					
						rawardItemGoods[i].trans.gameObject.SetActive(true);
                        // VIP players on normal levels see doubled counts, so a drop of 3 shows as
                        // "name*6". Other level types show the raw count.
                        int mul = UserMgr.Instance.IsVIP() && LevelSys.Instance.GetLevelType() == LevelType.Level_Normal_Type ? 2 : 1;
                        rawardItemGoods[i].lblSpecialReward.text = item.name + "*" + ((int)compStorage.dropGoods[i].Number * mul);
                        UIHelper.SetTexture(rawardItemGoods[i].txtSpecialReward, item.pic, false);
					}
				}

                // Repositions after the slots are toggled, so the grid lays out only the currently
                // active slots.
                gridRaward.repositionNow = true;
				gridRaward.Reposition();
			}

		}
	
    }
    
}
