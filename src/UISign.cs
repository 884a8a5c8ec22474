/*
 * Shows the daily sign-in panel with seven reward slots and lets the player claim today's reward
 * once. Awake finds the widgets, loads every SignIn row, reads the last claim date from local
 * storage, marks the slots already claimed and picks the claim or done button. Start then fills
 * each slot's icon and text from the loaded rows, so at least seven rows must exist. Claiming
 * saves today's date, shows the reward popup, grants the goods and finally advances SignMgr's day
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;
using UnityEngine;

public class UISign : UIBase
{
    private UIButton btnClose = null;
    private UIButton btnGetAward = null;
    private UISprite btnDone = null;
    protected string lastTime;

    private StorageModel LocalSignTime;
    private DateTime today;
    private List<SignIn> awards = new List<SignIn>();

    /// <summary>
    /// Slot arrays are indexed 0 to 6 and match the children reward1 to reward7.
    /// </summary>
    private UITexture[] txtAwards = new UITexture[7];
    private UILabel[] lblAwards = new UILabel[7];

    private void Awake()
    {
        base.Awake();
        InitComp();
    }

    private void InitComp()
    {
        btnClose = transform.Find("Container/btn_close").GetComponent<UIButton>();
        btnGetAward = transform.Find("Container/btn_enter").GetComponent<UIButton>();
        btnDone = transform.Find("Container/btn_done").GetComponent<UISprite>();

        for (int i = 1; i <= 7; ++i)
        {
            string path = "Container/reward" + i + "/icon";
            txtAwards[i - 1] = transform.Find(path).GetComponent<UITexture>();

            string path1 = "Container/reward" + i + "/num";
            lblAwards[i - 1] = transform.Find(path1).GetComponent<UILabel>();
        }

        // The rows must be loaded here because Start reads awards[i] for every slot.
        GetAllReward();

        LocalSignTime = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SignTime) as StorageModel;
        // lastTime is the short-date string of the last claim, or empty when nothing has been
        // saved yet.
        lastTime = !string.IsNullOrEmpty(LocalSignTime.SaveValue) ? LocalSignTime.SaveValue.ToString() : string.Empty;
        // dayIndex counts the days already claimed, so dayIndex 3 marks slots 0, 1 and 2 as taken.
        if (SignMgr.Instance.dayIndex != 0)
        {
            for (int i = 0; i < SignMgr.Instance.dayIndex; ++i)
            {
                txtAwards[i].transform.parent.Find("get").gameObject.SetActive(true);
            }
        }

        ShowToday();

        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseUI);
        UIHelper.AddClickCallbackSelf(btnGetAward.transform, GetAward);
    }

    /// <summary>The claim or the done state for today; run again when the server's date arrives.</summary>
    public void ShowToday()
    {
        today = SignMgr.Instance.GetToday();
        // The dates are compared as strings, so they match only when the stored value was written
        // in the same "d" format.
        bool done = today.ToString("d") == lastTime;
        btnDone.gameObject.SetActive(done);
        btnGetAward.gameObject.SetActive(!done);
    }

    private void Start()
    {
        base.Start();
        for (int i = 0; i < txtAwards.Length; ++i)
        {
            ShowTexture(txtAwards[i], awards[i].rewardPic);
            lblAwards[i].text = awards[i].text;
        }
    }

    private void CloseUI(GameObject go)
    {
        SignMgr.Instance.Close();
    }

    private void GetAward(GameObject go)
    {
        // The claim date is saved before anything is granted, so the done state still holds when
        // the panel is reopened today.
        lastTime = today.ToString("d");
        LocalSignTime.SaveValue = lastTime;
        LocalSignTime.Save();
        // dayIndex still points at today's slot here because AddDay runs only at the end of
        // AddAwardToData.
        UIRewardMgr.Instance.LoadUIByReward(awards[SignMgr.Instance.dayIndex].rewardId, false, string.Empty, UIRewardMgr.ShowState.Get);
        btnGetAward.gameObject.SetActive(false);
        btnDone.gameObject.SetActive(true);
        txtAwards[SignMgr.Instance.dayIndex].transform.parent.Find("get").gameObject.SetActive(true);
        AddAwardToData();
    }

    private void AddAwardToData()
    {
        Reward rewardData = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, awards[SignMgr.Instance.dayIndex].rewardId);
        GoodsFactory.GoodsStandard[] goodsAry = GoodsFactory.RewardConvertGoods(rewardData);
        for (int i = 0; i < goodsAry.Length; ++i)
        {
            if (goodsAry[i].GoodsType == GoodsFactory.Types.TFire_Gun)
            {
                // If the reward holds a gun the player already owns, the goods are replaced by the
                // reward of the last SignIn row.
                if (GunMgr.Instance.HaveGun((int)goodsAry[i].GoodsID))
                {
                    rewardData = ConfigDataHelper.GetConfigDataById<Reward>(Reward.tableName, awards[awards.Count - 1].rewardId);
                    goodsAry = GoodsFactory.RewardConvertGoods(rewardData);
                }
            }
        }

        // The change type is set before AddGoods so that the granted goods are recorded as a
        // sign-in reward.
        DataStatistics.changeType = ChangeType.SignReward;
        GoodsFactory.AddGoods(goodsAry);
        // UITop listens for this message while it is enabled and refreshes its currency, level and
        // name.
        Messenger.Broadcast("MSG_DATA_UPDATE");
        SignMgr.Instance.AddDay();
    }

    /// <summary>
    /// 查询需要的物品信息
    /// </summary>
    /// <returns></returns>
    public List<SignIn> GetAllReward()
    {
        // Every row in the table is returned, in query order, and each slot index uses the row at
        // that position.
        string sql = "select * from " + SignIn.tableName;
        awards = ConfigDataHelper.Query<SignIn>(sql);
        return awards;
    }

    /// <summary>
    /// 加载显示物品贴图 
    /// </summary>
    /// <param name="ret"></param>
    /// <param name="name"></param>
    public void ShowTexture(UITexture ret, string name)
    {
        System.Action<UnityEngine.Texture> texUpdateOver = (texture) =>
        {
            ret.mainTexture = texture;
            if (texture != null)
            {
                // A 400x200 texture has a width under 410 and keeps its native size. A 512x256
                // texture, or a null one, is set to 230x84.
                if (texture.width < 410 || texture.height < 150)//填充率不足
                {
                    ret.MakePixelPerfect();
                    return;
                }
            }
            ret.SetDimensions(230, 84);//否则压缩尺寸（纹理实在是太难看了
        };
        UIHelper.LoadTexture(name, texUpdateOver);
    }
}
