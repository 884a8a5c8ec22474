/*
 * Score ranking list. UIScoreRankItem caches its child widgets and fills one row. UIScoreRank
 * caches the close button, the row template under Grid, the player's own row and the grid, and
 * CreateItem clones the template into the grid for each entry.
 */
using UnityEngine;

public class UIScoreRankItem : MonoBehaviour
{
    private UISprite sprRank;
    private UILabel lblName;
    private UILabel lblScore;
    private UITexture txtIcon;
    private UILabel lblPercent;
    private UILabel lblRank;

    private Transform caechTr;

    void Awake()
    {
        caechTr = transform;
        sprRank = caechTr.Find("sprRank").GetComponent<UISprite>();
        lblName = caechTr.Find("lblName").GetComponent<UILabel>();
        lblScore = caechTr.Find("lblScore").GetComponent<UILabel>();
        txtIcon = caechTr.Find("txtIcon").GetComponent<UITexture>();
        lblPercent = caechTr.Find("lblPercent").GetComponent<UILabel>();
        lblRank = caechTr.Find("lblRank").GetComponent<UILabel>();
    }

    /// <summary>
    /// Ranks 1 to 3 get the sprite "icon_"+rank and an empty rank label; any other rank, including
    /// 0 or negatives, gets no sprite and shows the number. For example, rank 2 shows icon_2 and
    /// rank 12 shows "12". The percent argument is ignored and the label is always cleared.
    /// </summary>
    public void UpdateItem(int rank, string name, string score, string iconName, string percent)
    {
        sprRank.spriteName = rank <= 3 && rank > 0 ? "icon_" + rank : string.Empty;
        lblRank.text = rank <= 3 && rank > 0 ? string.Empty : rank.ToString();
        lblName.text = name;
        lblScore.text = score;
        UIHelper.SetTexture(txtIcon, iconName, false);
        lblPercent.text = string.Empty;
    }
}

public class UIScoreRank : UIBase
{

    public GameObject btnClose;
    public UIScoreRankItem ItemPrefab;

    public UIScoreRankItem MyItem;
    public UIGrid grid;

    private Transform caechTr;

    void Awake()
    {
        base.Awake();
        caechTr = transform;

        btnClose = caechTr.Find("btnClose").gameObject;
        ItemPrefab = caechTr.Find("Grid/RankItem").GetComponent<UIScoreRankItem>();

        MyItem = caechTr.Find("MyRank").GetComponent<UIScoreRankItem>();
        grid = caechTr.Find("Grid").GetComponent<UIGrid>();
    }

    /// <summary>
    /// Each call adds a new active clone under the grid; nothing here removes clones.
    /// </summary>
    public UIScoreRankItem CreateItem()
    {
        UIScoreRankItem item = null;
        GameObject go = NGUITools.AddChild(grid.gameObject, ItemPrefab.gameObject);
        item = go.GetComponent<UIScoreRankItem>();

        return item;
    }
}
