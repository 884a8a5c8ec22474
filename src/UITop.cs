/*
 * Shows the top bar with gold, diamonds, level, experience, name and VIP badge. The bar redraws
 * itself whenever "MSG_DATA_UPDATE" is broadcast while it is enabled, and InitData runs the same
 * refresh on demand. The return button runs whatever callback SetReturn stored last. The gold and
 * diamond buttons tag purchase statistics as coming from the main UI and then open their purchase
 * flows.
 */
using System;
using UnityEngine;

public class UITop : MonoBehaviour
{
    /// <summary>
    /// lblGold and lblDiamond are never assigned in Awake, so they must be set on the component;
    /// btnReturn and lblName are overwritten in Awake.
    /// </summary>
    public UILabel lblGold;
    public UILabel lblDiamond;
    public UILabel lblName;
    public UIButton btnReturn;

    private UIButton btnGold;
    private UIButton btnDiamond;

    private Action returnAction;

    private UILabel playerLevel;
    private UISlider playerExp;
    private GameObject goVIP;

    private void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so a hidden bar ignores updates and
        // does not stay registered.
        Messenger.AddListener("MSG_DATA_UPDATE", OnDataUpdate);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("MSG_DATA_UPDATE", OnDataUpdate);
    }

    private void OnDataUpdate()
    {
        RefreshGold(CurrencyMgr.Instance.Gold);
        RefreshDiamond(CurrencyMgr.Instance.Diamond);
        RefreshExp();
        lblName.text = UserMgr.Instance.GetNickName();
        goVIP.SetActive(UserMgr.Instance.IsVIP());
    }

    /// <summary>
    /// 刷新UI各项信息
    /// </summary>
    public void InitData()
    {
        RefreshGold(CurrencyMgr.Instance.Gold);
        RefreshDiamond(CurrencyMgr.Instance.Diamond);
        RefreshExp();
        lblName.text = UserMgr.Instance.GetNickName();
        goVIP.SetActive(UserMgr.Instance.IsVIP());
    }

    private void Awake()
    {
        // This call uses the non-generic lookup, which takes the type name as a string and needs a
        // cast.
        btnReturn = (UIButton)UIHelper.SubComponentGet(this.transform, "return", typeof(UIButton).ToString());
        btnGold = UIHelper.SubComponentGet<UIButton>(this.transform, "Sprite/spr_gold");
        btnDiamond = UIHelper.SubComponentGet<UIButton>(this.transform, "Sprite/spr_diamond");
        playerLevel = UIHelper.SubComponentGet<UILabel>(this.transform, "Sprite/slider/level");
        playerExp = UIHelper.SubComponentGet<UISlider>(this.transform, "Sprite/slider");
        lblName = UIHelper.SubComponentGet<UILabel>(this.transform, "Sprite/player_name");
        goVIP = transform.Find("Sprite/VIP").gameObject;
        playerLevel.text = "Lv." + ExpLevelMgr.Instance.GetLevel();
        // The 1.0f forces float division, so 30 experience out of 120 fills the slider to 0.25.
        playerExp.value = 1.0f * ExpLevelMgr.Instance.GetExp() / ExpLevelMgr.Instance.GetNextExp();
        lblName.text = UserMgr.Instance.GetNickName();
        goVIP.SetActive(UserMgr.Instance.IsVIP());
        // The honor sprite is hidden every time the bar wakes.
        transform.Find("Sprite/spr_honor").gameObject.SetActive(false);

        UIHelper.AddClickCallbackSelf(btnReturn.transform, OnClickReturn);
        UIHelper.AddClickCallbackSelf(btnGold.transform, OnClickBuyG);
        UIHelper.AddClickCallbackSelf(btnDiamond.transform, OnClickBuyD);
    }

    public void RefreshExp()
    {
        playerLevel.text = "Lv." + ExpLevelMgr.Instance.GetLevel();
        playerExp.value = 1.0f * ExpLevelMgr.Instance.GetExp() / ExpLevelMgr.Instance.GetNextExp();
    }

    private void OnClickBuyD(GameObject go)
    {
        // The buy point is set before the request so the purchase is attributed to the main UI.
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SoundMgr.Instance.PlayClip("Click");
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(26), "top", LevelPatternMgr.Instance.GetNormalLevelID(), 0);
    }

    private void OnClickBuyG(GameObject go)
    {
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SoundMgr.Instance.PlayClip("Click");
        BuyMgr.Instance.Push(9);
    }

    private void OnClickReturn(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        // With no callback set, a click only plays the sound.
        if (this.returnAction != null)
        {
            this.returnAction();
        }
    }

    /// <summary>
    /// 设置返回按钮返回时执行的事件
    /// </summary>
    /// <param name="callBack"></param>
    public void SetReturn(Action callBack)
    {
        this.returnAction = callBack;
    }

    public void RefreshGold(float gold)
    {
        // The float uses default formatting, so 1500 shows as "1500".
        lblGold.text = gold.ToString();
    }

    public void RefreshDiamond(float diamond)
    {
        lblDiamond.text = diamond.ToString();
    }
}
