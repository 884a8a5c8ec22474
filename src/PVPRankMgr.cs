/*
 * Drives the PVP ranking screen through a lazily created singleton. LoadUI stores a completion
 * callback and, in one overload, the rank query result, then loads the prefab; isExist blocks a
 * second load until CloseSelf clears it. When the view arrives, the callback runs, the screen is
 * filled from queryRankRes and locally stored athletics totals, and button and network handlers
 * are registered. Button handlers send requests, and the responses arriving through HttpHelper
 * listeners open the honor shop, reward, ranking or matching screens. CloseSelf removes every
 * handler and closes the view.
 */
using UnityEngine;
using System;
using Net;
using System.Collections.Generic;
using LuaInterface;
using rallario;

public class PVPRankMgr
{
    static PVPRankMgr instance;
    public enum UIPVPMode
    {
        Team = 0,
        Score = 1
    }    
    
    UIPVPRank uiPVPRank;
    StorageAthleticsModel localModel;
    StorageAthleticsData curlocalModelData;
    /// <summary>
    /// Set as soon as a load starts, so repeated LoadUI calls only replace the stored values and
    /// return.
    /// </summary>
    bool isExist = false;
    Action OnLoadFinish;
    List<PVPGrad> gradList;
    public int MyScore;
    /// <summary>
    /// 0 means no fixed map. The value is passed to PVPMatchingMgr when a team battle opens or a
    /// score match response arrives.
    /// </summary>
    public int levelID; //PVP赛中随机地图
    /// <summary>
    /// Only the two-argument LoadUI sets this. SetPVPModeUI reads my_rank from it, so the screen
    /// needs a rank result before the view finishes loading.
    /// </summary>
    CSQueryRankRes queryRankRes;

    public UIPVPMode curMode;

    /// <summary>
    /// Holds the shop response between the shop reply and the player-data reply, because OnGetHonor
    /// opens the shop with both.
    /// </summary>
    CSQueryShopRes queryShopRes;

    public PVPRankMgr()
    {
        //lblScoreName的值来自gradList, 是数据库里面的gradName字段.
        gradList = ConfigDataHelper.Query<PVPGrad>("select * from " + PVPGrad.tableName);
        localModel = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics);
    }

    public static PVPRankMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVPRankMgr();
            }

            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        OnLoadFinish = finish;
        // An already open screen still gets the new callback stored, but the callback is not run,
        // since only OnLoadPVPRank calls it.
        if (isExist)
        {
            return;
        }
        isExist = true;

        UIManager.Instance.LoadUI("UI/Prefab/PVPRank", OnLoadPVPRank);
    }

    public void LoadUI(Action finish, CSQueryRankRes res)
    {
        OnLoadFinish = finish;
        // This overload stores res before the isExist check, so it refreshes the rank result even
        // when the screen is already open.
        queryRankRes = res;
        if (isExist)
        {
            return;
        }
        isExist = true;

        UIManager.Instance.LoadUI("UI/Prefab/PVPRank", OnLoadPVPRank);
    }

    void OnLoadPVPRank(UIBase obj)
    {
        uiPVPRank = obj as UIPVPRank;
        if (OnLoadFinish != null)
        {
            // The callback runs before InitUI, so it sees the view before its labels are filled
            // and its handlers are attached.
            OnLoadFinish();
        }
        InitUI();
        AddEvent();
    }

    public PVPGrad GetGrad(int score)
    {
        // The loop does not stop at the first match, so the last row whose range holds the score
        // wins. A pointUp of -1 means no upper bound. For example, with rows 0..99 and 100..-1, a
        // score of 150 fails the first row and matches the second. The result is null if no row
        // matches, such as a score below every pointDown.
        PVPGrad grad = null;
        for (int i = 0; i < gradList.Count; i++)
        {
            //判断隼的档次.
            if (gradList[i].pointDown <= score)
            {
                if (gradList[i].pointUp == -1)
                {
                    grad = gradList[i];
                }
                else if (gradList[i].pointUp >= score)
                {
                    grad = gradList[i];
                }
            }
        }

        return grad;
    }

    void InitUI()
    {
        // Every load starts in Score mode with the random map, whatever was selected before the
        // screen last closed.
        curMode = UIPVPMode.Score;
        uiPVPRank.uiTop.InitData();
        uiPVPRank.uiTop.SetReturn(Close);
        uiPVPRank.tglScore.Set(true, true);
        uiPVPRank.mapRamdom.tglSelf.Set(true, true);
        UIHelper.SetTexture(uiPVPRank.txtMap, "UI/Texture/mapIconsuijiditu", false);
        uiPVPRank.lblMapName.text = "随机地图";
        levelID = 0; //随机
        SetPVPModeUI(curMode);
    }

    void SetPVPModeUI(UIPVPMode mode)
    {
        switch (mode)
        {
            case UIPVPMode.Score:
                {
                    //获取我的等级
                    PVPGrad myGrad = null;
                    // Score mode shows grade, score and rank from queryRankRes. Team mode shows
                    // only the local totals, although the grade icon and name below are still
                    // taken from the score.
                    myGrad = GetGrad(queryRankRes.my_rank.score);
                    uiPVPRank.lblScoreName.text = myGrad.gradName;
                    uiPVPRank.lblScoreNum.text = queryRankRes.my_rank.score.ToString();
                    uiPVPRank.lblRank.text = queryRankRes.my_rank.rank.ToString();
                    curlocalModelData = localModel.GetLocalData(StorageAthleticsModel.AthleticsMode.ScoreMode);
                    break;
                }
            case UIPVPMode.Team:
                {
                    curlocalModelData = localModel.GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode);
                    break;
                }
        }

        uiPVPRank.lblKill.text = curlocalModelData.TotalKill.ToString();
        uiPVPRank.lblVictory.text = curlocalModelData.TotalVictory.ToString();
        int totalBattle = (int)curlocalModelData.TotalBattle;
        // Win rate in percent, forced to zero when no battles are recorded so there is no division
        // by zero. For example, 3 victories in 4 battles gives 3 / 4 * 100 = 75, shown as "75%".
        // Results that are not whole numbers print with their decimals.
        float percent = totalBattle == 0 ? 0f : (float)(int)curlocalModelData.TotalVictory / (float)totalBattle * 100;
        uiPVPRank.lblPercent.text = percent + "%";
        uiPVPRank.lblMVP.text = curlocalModelData.TotalMVP.ToString();
        PVPGrad tempGrad = GetGrad(queryRankRes.my_rank.score);
        UIHelper.SetTexture(uiPVPRank.txtScoreIcon, tempGrad.gradIcon, false);
        uiPVPRank.lblScoreName.text = tempGrad.gradName;
    }

    void AddEvent()
    {
        //开始对战
        UIEventListener.Get(uiPVPRank.btnBattle).onClick += GotoBattle;
        //战前准备
        UIEventListener.Get(uiPVPRank.btnReady).onClick += GotoReady;
        //荣誉商店
        UIEventListener.Get(uiPVPRank.btnHonorShop).onClick += ShowHonorShop;
        //竞技奖励
        UIEventListener.Get(uiPVPRank.btnAthReward).onClick += ShowAthReward;
        //排行榜
        UIEventListener.Get(uiPVPRank.btnRank).onClick += ShowRank;
        //积分模式
        UIEventListener.Get(uiPVPRank.tglScore.gameObject).onClick += SelectScoreMode;
        //组队模式
        UIEventListener.Get(uiPVPRank.tglTeam.gameObject).onClick += SelectTeamMode;
        //随机模式
        UIEventListener.Get(uiPVPRank.mapRamdom.gameObject).onClick += SelectRamdomMap;
        //死亡回廊
        UIEventListener.Get(uiPVPRank.mapDeath.gameObject).onClick += SelectDeathMap;
        //生死十字
        UIEventListener.Get(uiPVPRank.mapTen.gameObject).onClick += SelectTenMap;
        
        // These fire for any response of their command type while registered, so RemoveEvent takes
        // them off together with the button handlers.
        Net.HttpHelper.HH.AddListener(CSCmdType.CS_MATCH_RES, GotoNetPVP);
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_SHOP_RES, GotoHonorShop);
        Net.HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_REWARD_STATE_RES, GotoAthReward);
        Net.HttpHelper.HH.AddListener(CSCmdType.CS_GET_PLAYER_DATA_RES, OnGetHonor);
    }

    void RemoveEvent()
    {
        // RemoveEvent mirrors AddEvent and needs uiPVPRank to still be set, which is why CloseSelf
        // calls it before clearing the view reference.
        UIEventListener.Get(uiPVPRank.btnBattle).onClick -= GotoBattle;
        UIEventListener.Get(uiPVPRank.btnReady).onClick -= GotoReady;
        UIEventListener.Get(uiPVPRank.btnHonorShop).onClick -= ShowHonorShop;
        UIEventListener.Get(uiPVPRank.btnAthReward).onClick -= ShowAthReward;
        UIEventListener.Get(uiPVPRank.btnRank).onClick -= ShowRank;
        UIEventListener.Get(uiPVPRank.tglScore.gameObject).onClick -= SelectScoreMode;
        UIEventListener.Get(uiPVPRank.tglTeam.gameObject).onClick -= SelectTeamMode;
        UIEventListener.Get(uiPVPRank.mapRamdom.gameObject).onClick -= SelectRamdomMap;
        UIEventListener.Get(uiPVPRank.mapDeath.gameObject).onClick -= SelectDeathMap;
        UIEventListener.Get(uiPVPRank.mapTen.gameObject).onClick -= SelectTenMap;
        Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_MATCH_RES, GotoNetPVP);
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_SHOP_RES, GotoHonorShop);
        Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_REWARD_STATE_RES, GotoAthReward);
        Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_PLAYER_DATA_RES, OnGetHonor);
    }

    void SelectRamdomMap(GameObject go)
    {
        uiPVPRank.lblMapName.text = "随机地图";
        levelID = 0;
        UIHelper.SetTexture(uiPVPRank.txtMap, "UI/Texture/mapIconsuijiditu", false);
    }

    void SelectDeathMap(GameObject go)
    {
        uiPVPRank.lblMapName.text = "死亡回廊";
        // Each map button sets the level id later sent to matching, along with the label and icon
        // shown.
        levelID = 160102;
        UIHelper.SetTexture(uiPVPRank.txtMap, "UI/Texture/mapIconsiwanghuilang", false);       
    }

    void SelectTenMap(GameObject go)
    {
        uiPVPRank.lblMapName.text = "生死十字";
        levelID = 160101;
        UIHelper.SetTexture(uiPVPRank.txtMap, "UI/Texture/mapIconshengsishizi", false);       
    }

    void SelectScoreMode(GameObject go)
    {
        curMode = UIPVPMode.Score;
        SetPVPModeUI(curMode);
    }

    void SelectTeamMode(GameObject go)
    {
        curMode = UIPVPMode.Team;
        SetPVPModeUI(curMode);
    }

    void ShowHonorShop(GameObject go)
    {
        CSQueryShopReq queryShopReq = new CSQueryShopReq();
        queryShopReq.packge_id = 0;
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_SHOP_REQ, queryShopReq);
    }

    void GotoHonorShop(Message message)
    {
        // The shop opens after two round trips. The shop reply is stored here, player data of the
        // honor type is requested, and OnGetHonor then opens the shop with both replies.
        if (message != null)
        {
            queryShopRes = message.Body<CSQueryShopRes>();
            //(必须)查询玩家的荣誉数量.根据协议要求,必须这么做.
                CSGetPlayerDataReq req = new CSGetPlayerDataReq();
                req.data_type.Add(CSGetPlayerDataReq.DataType.EnmHonor);              
                HttpHelper.HH.SendMsg(CSCmdType.CS_GET_PLAYER_DATA_REQ, req);                 
        }
    }

    void OnGetHonor(Message message)
    {
        if (message != null)
        {           
           rallario.CSGetPlayerDataRes playerData = message.Body<rallario.CSGetPlayerDataRes>();
           HonorShopMgr.Instance.LoadUI(queryShopRes, playerData);
        }
        
    }

    void ShowAthReward(GameObject go)
    {
        CSQueryRewardStateReq req = new CSQueryRewardStateReq();
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_REWARD_STATE_REQ, req);
    }

    void GotoAthReward(Message msg)
    {
        if (msg != null)
        {
            CSQueryRewardStateRes res = msg.Body<CSQueryRewardStateRes>();
            // The reward screen receives the rank result held since LoadUI, together with the
            // reward states from this response.
            HonorAwardMgr.Instance.LoadUI(queryRankRes, res);
        }
    }

    void ShowRank(GameObject go)
    {
        UIScoreRankMgr.Instance.LoadUI(queryRankRes);
    }

    void GotoReady(GameObject go)
    {
        // CloseSelf is handed over as a callback so the next screen can close this one.
        BackpackMgr.Instance.LoadUI(CloseSelf);
    }

    void GotoBattle(GameObject go)
    {
        // Score mode asks the server for a match and waits for CS_MATCH_RES before opening the
        // matching screen. Team mode opens the matching screen immediately with the chosen map.
        switch (curMode)
        {
            case UIPVPMode.Score:
                TryGotoNetPVP();
                break;
            case UIPVPMode.Team:
                PVPMatchingMgr.Instance.LoadUI(CloseSelf,levelID);
                break;
        }
    }

    private void TryGotoNetPVP()
    {
        CSMatchReq req = new CSMatchReq();
        //match_type = 1, 竞技积分模式.
        // 0 組隊模式 1 1v1積分模式
        req.match_type = 1;
        // The match request carries the fire power of the equipped regular gun and the hero HP of
        // the role that RoleMgr reports as equipped.
        req.role_attack = (int)GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).curAttr.firePower;
        req.role_hp = RoleMgr.Instance.GetEquipRole().GetPlayerConfigAttr().heroHp;
        HttpHelper.HH.SendMsg(CSCmdType.CS_MATCH_REQ, req);
    }

    void GotoNetPVP(Message messege)
    {
        if (messege != null)
        {
            // The entry time and entry event are recorded for statistics before the matching
            // screen opens with the server's result.
            DataStatistics.recordTime = Time.time;
            DataStatistics.StatisticsPvpEnter(ChapterState.Enter);

            CSMatchRes res = messege.Body<CSMatchRes>();
            PVPMatchingMgr.Instance.LoadUI(CloseSelf, res, levelID);
        }
    }

    public void CloseSelf()
    {
        RemoveEvent();
        if (uiPVPRank != null)
        {
            uiPVPRank.Close(20f);

            uiPVPRank = null;
        }
        // Clearing isExist lets the next LoadUI load the prefab again.
        isExist = false;
    }

    public void Close()
    {
        // Close also shuts the honor shop and reward screens and shows the main hall UI. CloseSelf
        // alone, used when moving to another screen, does neither.
        HonorShopMgr.Instance.Close();
        HonorAwardMgr.Instance.Close();
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }
  
}
