/*
 * PVP ranking lobby panel that only caches references. In Awake it looks up, by fixed child paths,
 * the top bar, the left toggles and rank button, and the right-side score icon, name, number,
 * rank, shop and reward buttons. It also finds the center map stats, battle and ready buttons, the
 * map texture and three map items. Public fields are overwritten by these lookups, so inspector
 * assignments are replaced. Other code reads the fields; the panel has no behavior of its own.
 */
using UnityEngine;

public class UIPVPRank : UIBase 
{
    public UITop uiTop;

    private Transform caechTr;

    //左侧
    public UIToggle tglTeam;
    public UIToggle tglScore;

    public GameObject btnRank;

    //右侧

    //分数
    public UITexture txtScoreIcon;

    public UILabel lblScoreName;
    public UILabel lblScoreNum;
    //排行
    public UILabel lblRank;
    //荣誉商店
    public GameObject btnHonorShop;
    //成就奖励
    public GameObject btnAthReward;

    //中间

    public UILabel lblMapName;
    public UILabel lblKill;
    public UILabel lblVictory;
    public UILabel lblPercent;
    public UILabel lblMVP;

    public UITexture txtMap;

    public GameObject btnBattle;
    public GameObject btnReady;
    /// <summary>
    /// Every path must exist in the prefab. A missing child makes Find return null, and the
    /// GetComponent call on it throws. The percent label is looked up at "CenterContain/lblPecent".
    /// </summary>
    override protected void Awake()
    {
        base.Awake();
        caechTr = transform;

        uiTop = caechTr.Find("Top").GetComponent<UITop>();

        tglTeam = caechTr.Find("LeftContain/btnTeam").GetComponent<UIToggle>();
        tglScore = caechTr.Find("LeftContain/btnScore").GetComponent<UIToggle>();

        btnRank = caechTr.Find("LeftContain/btnRank").gameObject;

        txtScoreIcon = caechTr.Find("RightContain/txtScoreIcon").GetComponent<UITexture>();
        lblScoreName = caechTr.Find("RightContain/lblScoreName").GetComponent<UILabel>();
        lblScoreNum = caechTr.Find("RightContain/Score/lblNum").GetComponent<UILabel>();
        lblRank = caechTr.Find("RightContain/Rank/lblNum").GetComponent<UILabel>();
        btnHonorShop = caechTr.Find("RightContain/btnHonorShop").gameObject;
        btnAthReward = caechTr.Find("RightContain/btnAthReward").gameObject;

        lblMapName = caechTr.Find("CenterContain/lblMapName").GetComponent<UILabel>();
        lblKill = caechTr.Find("CenterContain/lblKill").GetComponent<UILabel>();
        lblVictory = caechTr.Find("CenterContain/lblVictory").GetComponent<UILabel>();
        lblPercent = caechTr.Find("CenterContain/lblPecent").GetComponent<UILabel>();
        lblMVP = caechTr.Find("CenterContain/lblMVP").GetComponent<UILabel>();

        btnBattle = caechTr.Find("CenterContain/btnBattle").gameObject;
        btnReady = caechTr.Find("CenterContain/btnReady").gameObject;

        txtMap = caechTr.Find("CenterContain/Dynamic/txtMap").GetComponent<UITexture>();
        mapRamdom = caechTr.Find("CenterContain/Dynamic/mapRamdom").GetComponent<UIPVPMapItem>();
        mapDeath = caechTr.Find("CenterContain/Dynamic/mapDeath").GetComponent<UIPVPMapItem>();
        mapTen = caechTr.Find("CenterContain/Dynamic/mapTen").GetComponent<UIPVPMapItem>();
    }

    /// <summary>
    /// These map item fields are assigned at the end of Awake; declaring them after it has no
    /// effect on order.
    /// </summary>
    public UIPVPMapItem mapRamdom;
    public UIPVPMapItem mapDeath;
    public UIPVPMapItem mapTen;
}
