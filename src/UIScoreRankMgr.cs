/*
 * Lazily created singleton that opens the score ranking window from a CSQueryRankRes. LoadUI
 * stores the response, sets isExist to block repeat opens and requests the prefab. The load
 * callback fills the player's own row and one cloned row per list entry, hides the template, lays
 * out the grid again and hooks the close button. CloseSelf unhooks the button, closes the window
 * and clears the flag.
 */
using UnityEngine;

public class UIScoreRankMgr
{
    static private UIScoreRankMgr instance;
    static public UIScoreRankMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIScoreRankMgr();
            }

            return instance;
        }
    }

    private UIScoreRank uiScoreRank;

    private bool isExist = false;

    private rallario.CSQueryRankRes netRes;
    public void LoadUI(rallario.CSQueryRankRes res)
    {
        // isExist is set before the asynchronous load, so a second call while the window is still
        // loading is also ignored.
        if (isExist)
            return;

        netRes = res;

        isExist = true;

        UIManager.Instance.LoadUI("UI/Prefab/ScoreRank", OnLoadScoreRank);
    }

    private void OnLoadScoreRank(UIBase obj)
    {
        uiScoreRank = obj as UIScoreRank;

        // Each row's icon comes from the grade matching its score, looked up through PVPRankMgr.
        PVPGrad pgrad = PVPRankMgr.Instance.GetGrad(netRes.my_rank.score);
        uiScoreRank.MyItem.UpdateItem(netRes.my_rank.rank, netRes.my_rank.name,
            netRes.my_rank.score.ToString(), pgrad.gradIcon, string.Empty);

        for (int i = 0; i < netRes.query_rank_list.Count; i++)
        {
            UIScoreRankItem item = uiScoreRank.CreateItem();
            // The score is cast to int before the grade lookup.
            PVPGrad grad = PVPRankMgr.Instance.GetGrad((int)netRes.query_rank_list[i].score);
            item.UpdateItem(netRes.query_rank_list[i].rank, netRes.query_rank_list[i].name,
                netRes.query_rank_list[i].score.ToString(), grad.gradIcon, string.Empty);
        }

        // The template is hidden only after cloning, so the clones stay active.
        uiScoreRank.ItemPrefab.gameObject.SetActive(false);

        uiScoreRank.grid.repositionNow = true;

        AddEvent();
    }

    void AddEvent()
    {
        UIEventListener.Get(uiScoreRank.btnClose).onClick += Close;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(uiScoreRank.btnClose).onClick -= Close;
    }

    void Close(GameObject go)
    {
        CloseSelf();
    }

    /// <summary>
    /// Clears isExist so the next LoadUI can open the window again; 20 is passed to the window's
    /// Close.
    /// </summary>
    public void CloseSelf()
    {
        RemoveEvent();
        if(uiScoreRank != null)
        {
            uiScoreRank.Close(20f);
            uiScoreRank = null;
        }
        isExist = false;
    }
}
