/*
 * Shows PVP grade rewards and lets the player claim the reward for their own grade. SetAwardItem
 * maps the player's score to a grade and stores it as both the browsed grade (curGradReward) and
 * the actual grade (trueGradReward). The arrow buttons step the browsed grade by id and redraw the
 * reward grid and the grade header. RefreshButton shows the claim buttons only on the actual
 * grade, restoring them from the btnGetState and btnHadState snapshots. A claim sends a request,
 * and the response listener, registered only while the object is enabled, adds the goods and
 * switches to the claimed button.
 */
using Net;
using rallario;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 荣誉等级奖励
/// </summary>
public class UIHonorAward : UIBase
{
    private UIButton btnClose;
    private UIButton btnGetAward;
    private UIGrid grid;
    private UITexture item;
    /// <summary>
    /// Pool of reward cells; it starts with the template cell and only grows, and surplus cells are
    /// hidden.
    /// </summary>
    private List<UITexture> itemList;

    private UILabel rank;
    private UILabel nowExp;
    private UILabel nextExp;
    private Transform itemLast;
    private Transform itemNow;
    private Transform itemNext;
    private UIButton btnLeft;
    private UIButton btnRight;
    private GameObject arrowLeft;
    private GameObject arrowRight;
    private GameObject btnHaveGet;

    /// <summary>
    /// Grade currently browsed with the arrows.
    /// </summary>
    private PVPGradReward curGradReward;
    /// <summary>
    /// Grade matching the player's score; claiming applies only while it is the browsed grade.
    /// </summary>
    private PVPGradReward trueGradReward;
    /// <summary>
    /// Snapshots of the claim and claimed button visibility, restored when browsing returns to the
    /// actual grade.
    /// </summary>
    private bool btnGetState, btnHadState;

    public UIHonorAward() : base() { }
    protected override void Awake()
    {
        base.Awake();
        InitComp();
    }

    public void RefreshGetButton()
    {
        // Runs after a successful claim. It shows the claimed state and snapshots it, so browsing
        // away and back keeps that state.
        btnHaveGet.SetActive(true);
        btnGetAward.gameObject.SetActive(false);
        SetBtnState();
    }

    public void SetBtnState()
    {
        // Must run after the buttons are set, because RefreshButton copies back exactly what is
        // recorded here.
        btnGetState = btnGetAward.gameObject.activeSelf;
        btnHadState = btnHaveGet.activeSelf;
    }

    #region 监听服务器
    void OnEnable()
    {
        // The listener exists only while the screen is enabled; OnDisable removes the same
        // delegate so responses don't reach a hidden screen.
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_SCORE_REWARD_RES, GetCallBack);
    }

    void OnDisable()
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_SCORE_REWARD_RES, GetCallBack);

    }
    #endregion

    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComp()
    {
        btnClose = UIHelper.SubComponentGet<UIButton>(transform, "btn_close");
        btnGetAward = UIHelper.SubComponentGet<UIButton>(transform, "btn_get");
        grid = UIHelper.SubComponentGet<UIGrid>(transform, "scroll/grid");
        item = UIHelper.SubComponentGet<UITexture>(transform, "scroll/grid/item");

        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseUI);
        UIHelper.AddClickCallbackSelf(btnGetAward.transform, GetAward);

        itemList = new List<UITexture>();
        // The template cell in the scene is pool element 0 and is reused instead of being cloned.
        itemList.Add(item);

        rank = UIHelper.SubComponentGet<UILabel>(transform, "rank/rank");
        nowExp = UIHelper.SubComponentGet<UILabel>(transform, "rank/now_exp");
        nextExp = UIHelper.SubComponentGet<UILabel>(transform, "rank/next_exp");
        itemLast = transform.Find("rank/item_last");
        itemNow = transform.Find("rank/item_now");
        itemNext = transform.Find("rank/item_next");
        arrowLeft = transform.Find("rank/arrow").gameObject;
        arrowRight = transform.Find("rank/arrow1").gameObject;
        btnHaveGet = transform.Find("btn_had").gameObject;

        btnLeft = UIHelper.SubComponentGet<UIButton>(transform, "rank/left");
        btnRight = UIHelper.SubComponentGet<UIButton>(transform, "rank/right");

        // Both arrows share one handler, which tells them apart by object name.
        UIHelper.AddClickCallbackSelf(btnLeft.transform, RefreshUI);
        UIHelper.AddClickCallbackSelf(btnRight.transform, RefreshUI);
    }

    private void RefreshUI(GameObject go)
    {
        // The object named left steps back one grade id and any other name steps forward;
        // UpTxtInfo hides the left button at id 1 and the right button at id 6, which keeps
        // stepping within 1 to 6.
        if (go.name.CompareTo("left") == 0)
        {
            curGradReward = HonorAwardMgr.Instance.GetGradData(curGradReward.id - 1);
            RefreshScorllView(curGradReward);
            UpTxtInfo(curGradReward);
        }
        else
        {
            curGradReward = HonorAwardMgr.Instance.GetGradData(curGradReward.id + 1);
            RefreshScorllView(curGradReward);
            UpTxtInfo(curGradReward);
        }
        RefreshButton();
    }

    private void RefreshButton()
    {
        // Claim buttons appear only when the browsed grade is the player's actual grade.
        if (trueGradReward.id != curGradReward.id)
        {
            btnGetAward.gameObject.SetActive(false);
            btnHaveGet.SetActive(false);
        }
        else
        {
            btnGetAward.gameObject.SetActive(btnGetState);
            btnHaveGet.SetActive(btnHadState);
        }
    }

    /// <summary>
    /// 提交领取奖励
    /// </summary>
    /// <param name="go"></param>
    private void GetAward(GameObject go)
    {
        // The request carries no fields.
        CSGetScoreRewardReq req = new CSGetScoreRewardReq();
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_SCORE_REWARD_REQ, req);
    }

    /// <summary>
    /// 领取成功回调
    /// </summary>
    /// <param name="msg"></param>
    private void GetCallBack(Message msg)
    {
        if (msg != null)
        {
            CSGetScoreRewardRes res = msg.Body<CSGetScoreRewardRes>();
            // Only RetCode 0 is handled; any other code leaves the screen unchanged, with no
            // message.
            if (res != null && res.RetCode == 0)
            {
                // One goods entry is built per returned item, copying its id, type and count into
                // each array element.
                GoodsFactory.GoodsStandard[] goods = new GoodsFactory.GoodsStandard[res.goods_info_list.Count];
                for (int i = 0; i < goods.Length; i++)
                {
                    goods[i].GoodsID = res.goods_info_list[i].goods_id;
                    goods[i].GoodsType = (GoodsFactory.Types)res.goods_info_list[i].goods_type;
                    goods[i].Number = res.goods_info_list[i].goods_num;
                }
                GoodsFactory.AddGoods(goods);
                RefreshGetButton();
                // The broadcast lets other listeners refresh after the goods have been added.
                Messenger.Broadcast("MSG_DATA_UPDATE");
            }
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseUI(GameObject go)
    {
        HonorAwardMgr.Instance.Close();
    }

    /// <summary>
    /// 设置当前界面
    /// </summary>
    /// <param name="res"></param>
    public void SetAwardItem(CSQueryRankRes res)
    {
        // The raw score goes into nowExp even when no grade matches it.
        PVPGradReward gradReward = GetGrad(res.my_rank.score);
        nowExp.text = res.my_rank.score.ToString();

        // A null grade leaves the browsed grade, the actual grade and the view unchanged.
        if (gradReward != null)
        {
            curGradReward = gradReward;
            trueGradReward = gradReward;
            RefreshScorllView(curGradReward);
            UpTxtInfo(curGradReward);
        }
    }

    private void RefreshScorllView(PVPGradReward gradReward)
    {
        // The grade's reward id resolves to a Reward, which is converted into the goods that are
        // displayed.
        Reward reward = HonorAwardMgr.Instance.GetRewardData(gradReward.reward);

        GoodsFactory.GoodsStandard[] goods = GoodsFactory.RewardConvertGoods(reward);
        // Cells are cloned only for goods beyond the current pool size; when there are fewer
        // goods, nothing is added.
        for (int i = itemList.Count; i < goods.Length; i++)
        {
            UITexture awardItem = NGUITools.AddChild(grid.gameObject, item.gameObject).GetComponent<UITexture>();
            itemList.Add(awardItem);
        }
        for (int i = 0; i < goods.Length; i++)
        {
            itemList[i].gameObject.SetActive(true);
            UIHelper.SetTexture(itemList[i], GoodsFactory.GetIconName(goods[i]),false);
            // Each cell's label reads as the goods name, an asterisk, then the count, for example
            // name*5.
            itemList[i].GetComponentInChildren<UILabel>().text = GoodsFactory.GetGoodsName(goods[i]) + "*" + goods[i].Number;
        }
        for (int i = goods.Length; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }
        grid.Reposition();
    }

    private void UpTxtInfo(PVPGradReward gradReward)
    {
        rank.text = gradReward.gradName;
        // nextExp shows the points the displayed grade needs to move up.
        nextExp.text = gradReward.pointUp.ToString();
        UIHelper.SetTexture(itemNow.GetComponentInChildren<UITexture>(), gradReward.gradIcon,false);

        // Ids 1 and 6 are the ends, so one neighbour and its arrow and button are hidden there;
        // the middle branch turns them back on if an earlier end grade hid them.
        if (gradReward.id == 1)
        {
            itemLast.gameObject.SetActive(false);
            arrowLeft.gameObject.SetActive(false);
            btnLeft.gameObject.SetActive(false);

            PVPGradReward nextData = HonorAwardMgr.Instance.GetGradData(gradReward.id + 1);
            UIHelper.SetTexture(itemNext.GetComponentInChildren<UITexture>(), nextData.gradIcon,false);
        }
        else if (gradReward.id == 6)
        {
            itemNext.gameObject.SetActive(false);
            arrowRight.gameObject.SetActive(false);
            btnRight.gameObject.SetActive(false);

            PVPGradReward lastData = HonorAwardMgr.Instance.GetGradData(gradReward.id - 1);
            UIHelper.SetTexture(itemLast.GetComponentInChildren<UITexture>(), lastData.gradIcon,false);
        }
        else
        {
            if (!itemLast.gameObject.activeSelf)
            {
                itemLast.gameObject.SetActive(true);
                arrowLeft.gameObject.SetActive(true);
                btnLeft.gameObject.SetActive(true);
            }
            if (!itemNext.gameObject.activeSelf)
            {
                itemNext.gameObject.SetActive(true);
                arrowRight.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
            }

            PVPGradReward lastData = HonorAwardMgr.Instance.GetGradData(gradReward.id - 1);
            UIHelper.SetTexture(itemLast.GetComponentInChildren<UITexture>(), lastData.gradIcon,false);
            PVPGradReward nextData = HonorAwardMgr.Instance.GetGradData(gradReward.id + 1);
            UIHelper.SetTexture(itemNext.GetComponentInChildren<UITexture>(), nextData.gradIcon,false);
        }
    }

    /// <summary>
    /// 根据分数获取奖励配置
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    private PVPGradReward GetGrad(int score)
    {
        // The thresholds are inclusive upper bounds checked in order; a score of 800 passes 300
        // and 700 and matches 1200, giving grade 3, and a score of exactly 300 gives grade 1.
        if (score <= 300) return HonorAwardMgr.Instance.GetGradData(1);
        if (score <= 700) return HonorAwardMgr.Instance.GetGradData(2);
        if (score <= 1200) return HonorAwardMgr.Instance.GetGradData(3);
        if (score <= 1950) return HonorAwardMgr.Instance.GetGradData(4);
        if (score <= 2200) return HonorAwardMgr.Instance.GetGradData(5);
        if (score <= 999999999) return HonorAwardMgr.Instance.GetGradData(6);
        return null;
    }
}
