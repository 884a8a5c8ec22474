/*
 * Drives the main hall scene. After a scene load, Init resumes or starts the guide and plays hall
 * music. It then opens a screen chosen first by the type passed to GotoScene and otherwise by the
 * type of the last played level. For endless and PVP levels it requests the top five ranks over
 * HTTP and opens the ranking screen from the response. ShowMainUI and CloseMainUI share isExist
 * and mainUI so the menu prefab is loaded at most once until closed.
 */
using System;

public class HallSys
{
    public static HallSys Instance;
    private UIMainMenu mainUI; //主界面

    private int LevelMode;
    private bool isExist = false;

    public bool Once;//是否是载进去
    int m_type = 0;

    public bool ReturnMain = false;

    public HallSys()
    {
        // Each new HallSys replaces the static Instance; Dispose clears it.
        Instance = this;

    }

    public void Init()
    {
        AccountInfo acc = SqliteMgr.Instance.GetTable<AccountInfo>(AccountInfo.tableName).Query(1);
        // Reads account row 1; a guide value of 1 resumes the guide when GuideMgr already exists
        // and starts it otherwise.
        if(acc.guide == 1)
        {
            if (GuideMgr.IsCreate)
            {
                GuideMgr.Instance.ContinuGuide();
            }
            else
            {
                GuideMgr.Instance.start();
            }
        }
        // With no current level, LevelMode keeps its previous value, 0 on a fresh object.
        if(LevelSys.Instance.GetCurLevelAttr() !=null)
        {
            LevelMode = LevelSys.Instance.GetCurLevelAttr().levelType;
        }
         

        SoundMgr.Instance.Play("Audio/Music/BG_out_music", true);
        // m_type comes from GotoScene and stays set until the next GotoScene: 1 opens the shop, 2
        // the storage screen.
        if(m_type == 1)
        {
            UIShopMgr.Instance.LoadUI(null);
        }
        else if(m_type == 2)
        {
            StorageMgr.Instance.LoadUI(null);
        }
        else
        {
            if (LevelMode == (int)LevelType.Level_Menu_Type)
            {
                ShowMainUI(false);
            }
            else if (LevelMode == (int)LevelType.Level_Challenge_Type)
            {
                ChalenMgr.Instance.LoadUI(() =>
                {

                });
            }
            else if (LevelMode == (int)LevelType.Level_Story_Type)
            {
                UIStoryLevelMgr.Instance.LoadUI((Action)null);
                DataStatistics.StatisticsChapterState(ChapterState.ExiteFinish, LevelSys.Instance.GetCurLevelID());
            }
            else if (LevelMode == (int)LevelType.Level_Endless_Type)
            {
                // The rank listener registered below is removed by OnQueryRankRes on every path,
                // so each request is handled once.
                DataStatistics.StatisticsEndlessEnter(ChapterState.ExiteFinish);
                //打开UI请求信息
                Net.HttpHelper.HH.AddListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
                OnNetJudge((int)rallario.RankType.RT_ENDLESS);

            }
            else if (LevelMode == (int)LevelType.Level_PVP_Type)
            {
                Net.HttpHelper.HH.AddListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
                OnNetJudge((int)rallario.RankType.RT_PVP);
                DataStatistics.StatisticsPvpEnter(ChapterState.ExiteFinish);
            }
            else
            {
                ShowMainUI(false);
            }
        }
    }

    public void UnInit()
    {
        CloseMainUI();
    }

    void OnNetJudge(int type)
    {
        rallario.CSQueryRankReq value = new rallario.CSQueryRankReq();
        value.rank_type = type;

        //请求Top 5
        value.start = 1;
        value.end = 5;

        Net.HttpHelper.HH.SendMsg(rallario.CSCmdType.CS_QUERY_RANK_REQ, value);
    }

    void OnQueryRankRes(Net.Message msg)
    {
        // A reply with a body opens a ranking screen: RT_ENDLESS opens the endless one, any other
        // rank type the PVP one. A null message or body falls back to the main menu.
        if(msg != null)
        {
            rallario.CSQueryRankRes value = msg.Body<rallario.CSQueryRankRes>();
            if(value != null)
            {
                if (value.rank_type == (int)rallario.RankType.RT_ENDLESS)
                {
                    EndlessMgr.Instance.LoadUI(() =>
                    {
                    }, value);
                }
                else
                {
                    PVPRankMgr.Instance.LoadUI(() =>
                    {

                    }, value);
                }
                //移除监听器
                Net.HttpHelper.HH.RemoveListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
            }
            else
            {
                ShowMainUI(false);

                //移除监听器
                Net.HttpHelper.HH.RemoveListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
            }
        }
        else
        {
            ShowMainUI(false);
            //移除监听器
            Net.HttpHelper.HH.RemoveListener(rallario.CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
        }
    }

    public void GotoScene(int type = 0)
    {
        m_type = type;
        SceneMgr.Instance.LoadLevel("Main");
    }

    void OnLoadMainUI(UIBase ui)
    {
        mainUI = ui as UIMainMenu;
        GuideMgr.Instance.DoInstruction();
    }

    public void ShowMainUI(bool isReturn)
    {
        ReturnMain = isReturn;
        // isExist is set before LoadUI is called, so further calls before CloseMainUI load
        // nothing, though ReturnMain is still updated.
        if (!isExist)
        {
            isExist = true;

            UIManager.Instance.LoadUI("UI/Prefab/MainMenu", OnLoadMainUI);
        }
    }

    public void CloseMainUI()
    {
        if (mainUI != null)
        {
            mainUI.Close();
            mainUI = null;

        }
        isExist = false;
        // The broadcast and guide step run even when no menu was open.
        Messenger.Broadcast<string>("MSG_LOAD_MAIN_EXIT", "MSG_LOAD_MAIN_EXIT");
        GuideMgr.Instance.FinishInstruction();
    }

    public void Dispose()
    {
        CloseMainUI();
        Instance = null;
    }

    public UIMainMenu GetUIMainMenu()
    {
        return mainUI;
    }

    public uint GetCRC()
    {
        // Stays 1 when m_crcValue is null, not a number or outside the uint range, since Parse
        // throws and the exception is swallowed.
        uint ret = (uint)1;

        try
        {
            ret = System.UInt32.Parse(Client.GetInstance().m_crcValue, System.Globalization.NumberStyles.Number);
            return ret;
        }
        catch (Exception)
        {

        }
        return ret;
    }
}
