/*
 * Lazily created singleton holding the state that the Award prefab reads while it builds: reward
 * type, animation flag, sign-in data or level reward, description and claim state. Sign rewards
 * are set with SetAward and then opened with LoadUI; level rewards are set and opened in one
 * LoadUIByReward call. UIReward reads needAnim and curType in Awake, so these must be set before
 * the prefab loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIRewardMgr
{
    static UIRewardMgr instance;
    UIReward reward;
    public SignIn awardItems;
    public AwardType curType;
    Reward curReward; //关卡奖励
    string rewardDes; //关卡完成描述
    public ShowState completeState; //展示状态

    public static UIRewardMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIRewardMgr();
            }
            return instance;
        }
    }

    public bool needAnim
    {
        get;
        set;
    }

    /// <summary>
    /// 奖励类型
    /// </summary>
    public enum AwardType
    {
        /// <summary>
        /// 签到
        /// </summary>
        Sign = 0,
        /// <summary>
        /// 通关奖励
        /// </summary>
        Level = 1, 
    }
    /// <summary>
    /// 展示状态
    /// </summary>
    public enum ShowState
    {
        /// <summary>
        /// 仅展示
        /// </summary>
        ViewReward = 0,
        /// <summary>
        /// 领取奖励
        /// </summary>
        Get = 1,
        /// <summary>
        /// 已经领取
        /// </summary>
        Got = 2,
    }
    public void LoadUI()
    {
        // Only stores the popup; UIReward fills the entries itself from awardItems.
        UIManager.Instance.LoadUI("UI/Prefab/Award", OnloadTip);
    }
    public void SetAward(SignIn signAward)
    {
        awardItems = signAward;
        curType = AwardType.Sign;
        // Sign rewards always play the box animation.
        needAnim = true;
    }
    public void Close()
    {
        if (reward != null)
        {
            reward.Close();
            reward = null;
        }
    }

    void OnloadTip(UIBase obj)
    {
        reward = obj as UIReward;
    }

    /// <summary>
    /// 通关奖励
    /// </summary>
    public void LoadUIByReward(int rewardID, bool anim, string des, UIRewardMgr.ShowState showState = ShowState.ViewReward)
    {
        // Looks the reward up in the config table by ID and passes it to the overload below.
        Reward aw = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, rewardID);
        LoadUIByReward(aw, anim, des, showState);
    }

    public void LoadUIByReward(Reward reward, bool anim, string des, UIRewardMgr.ShowState showState = ShowState.ViewReward)
    {
        needAnim = anim;
        curReward = reward;
        // With curType set to Level, UIReward.CreateItems adds nothing, and OnLoadReward builds
        // the entries.
        curType = AwardType.Level;
        rewardDes = des;
        completeState = showState;
        UIManager.Instance.LoadUI("UI/Prefab/Award", OnLoadReward);
    }

    void OnLoadReward(UIBase obj)
    {
        reward = obj as UIReward;
        // Exactly one of the three state textures stays active; for example, Got shows only
        // txtGot.
        reward.txtGet.gameObject.SetActive(completeState == ShowState.Get);
        reward.txtWaitGet.gameObject.SetActive(completeState == ShowState.ViewReward);
        reward.txtGot.gameObject.SetActive(completeState == ShowState.Got);
        reward.lblDes.text = rewardDes;
        if (needAnim)
        {   
            // With animation on, building waits in animCallback until UIReward runs it after its
            // 2.5-second wait, so entries appear only once the box hides.
            Action animCB = () =>
            {
                List<GoodsFactory.GoodsStandard> goodsList = GoodsFactory.RewardConvertGoodsList(curReward);
                for (int i = 0; i < goodsList.Count; i++)
                {
                    GameObject item = reward.CreateItem();
                    UIHelper.SetTextureReward(item.transform.Find("icon").GetComponent<UITexture>(), GoodsFactory.GetIconName(goodsList[i]));
                    // The label is the goods name, an asterisk and the count; with Number 5 it
                    // ends in *5.
                    item.transform.Find("content").GetComponent<UILabel>().text = GoodsFactory.GetGoodsName(goodsList[i]) + "*" + goodsList[i].Number;
                }
                reward.grid.Reposition();
            };
            reward.animCallback = animCB;
        }
        else
        {
            List<GoodsFactory.GoodsStandard> goodsList = GoodsFactory.RewardConvertGoodsList(curReward);
            for (int i = 0; i < goodsList.Count; i++)
            {
                GameObject item = reward.CreateItem();
                UIHelper.SetTextureReward(item.transform.Find("icon").GetComponent<UITexture>(), GoodsFactory.GetIconName(goodsList[i]));
                item.transform.Find("content").GetComponent<UILabel>().text = GoodsFactory.GetGoodsName(goodsList[i]) + "*" + goodsList[i].Number;
            }
            // Lays out the newly added entries in the grid.
            reward.grid.Reposition();
        }
    }
}
