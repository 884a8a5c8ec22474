/*
 * Revive countdown panel. Show starts a 10-second timer and shows the cost; running out or
 * pressing exit hides the panel and calls back with 2. Pressing revive saves the remaining
 * seconds, stops the timer and requests an SDK pop for goods 31 if firstDeath is empty, or 32
 * otherwise. A successful purchase hides the fail screen and calls back with 1; a failed purchase
 * or a closed buy dialog restarts the timer from the saved seconds. Listeners are attached in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;
[LuaCallCSharp]
public class ClearanceFailPanel : UIBase
{
    private MessageBox.MsgCallBack callBack;

    private UILabel lblElapse;

    private UILabel lblNum;

    private int moneyNum;

    private TimeElapse timeElapse = new TimeElapse();

    public UIButton btnRelive;

    private StorageModel firstDeath;

    /// <summary>
    /// Seconds left on the countdown when revive was pressed; both resume paths restart the timer
    /// from this value.
    /// </summary>
    private int stopTime = 0;
    public void Show(int num, MessageBox.MsgCallBack cb)
    {
        gameObject.SetActive(true);
        callBack = cb;
        timeElapse.Begin(10, lblElapse, OnTimerOver, false, true);
        moneyNum = num;
        UpdateUI();
        
    }
    
    void UpdateUI()
    {
        lblNum.text = "X" + moneyNum.ToString();
    }

    protected void Awake()
    {
        InitComp();
        firstDeath = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_FirstDeath);
    }

    void OnEnable()
    {
        BuyMgr.Instance.AddCloseCall(OnPushClose);
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    void OnDisable()
    {
        BuyMgr.Instance.RemoveCloseCall(OnPushClose);
        Messenger.RemoveListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    void OnBuyCallBack(int goodsID, bool state)
    {
        if (state)
        {
            // Success with goods 31 writes a marker into firstDeath and saves it, so every later
            // revive requests goods 32.
            if (goodsID == 31)
            {
                firstDeath.SaveValue = (ObscuredString)"firstDeath";
                firstDeath.Save();
                BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(false);
                gameObject.SetActive(false);
                callBack(1, null);
            }
            else if (goodsID == 32)
            {
                BattleMgr.Ins.uiBattle.fail.gameObject.SetActive(false);
                callBack(1, null);
                gameObject.SetActive(false);
            }
        }
        else
        {
            // A failed purchase resumes the countdown from the seconds saved in OnClickRelive.
            timeElapse.Begin(stopTime, lblElapse, OnTimerOver, false, true);
        }
    }

    void InitComp()
    {
        lblNum = UIHelper.SubComponentGet<UILabel>(transform, "btns/relive/num");
        lblElapse = UIHelper.SubComponentGet<UILabel>(transform, "table/time");
        btnRelive = UIHelper.SubComponentGet<UIButton>(transform, "btns/relive");
        UIHelper.AddClickCallback(transform, "btns/exit", OnClickExit);
        UIHelper.AddClickCallbackSelf(btnRelive.transform, OnClickRelive);
    }

    void OnClickExit(GameObject go)
    {
        timeElapse.End();
        gameObject.SetActive(false);
        if (callBack != null)
        {
            callBack(2, null);
        }
    }

    void OnClickRelive(GameObject go)
    {
        stopTime = timeElapse.GetLeftTime();
        timeElapse.End();
        // An empty SaveValue means no goods-31 purchase has succeeded yet.
        if (string.IsNullOrEmpty(firstDeath.SaveValue))
        {
            SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(31), "battle", LevelPatternMgr.Instance.GetNormalLevelID(), 0);
        }
        else
        {
            SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(32), "battle", LevelPatternMgr.Instance.GetNormalLevelID(), 0);
        }
    }

    void OnTimerOver()
    {
        timeElapse.End();
        OnClickExit(null);
    }

    void OnDestroy()
    {
        base.OnDestroy();
    }

    private void OnPushClose()
    {
        timeElapse.Begin(stopTime, lblElapse, OnTimerOver, false, true);
    }
}
