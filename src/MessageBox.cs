/*
 * A three-button dialog. Awake finds btn1 to btn3, wires their clicks and hides them. Show sets
 * the title, text and callback but leaves the buttons hidden until SetBtnText activates each one.
 * SetLastTime can attach a countdown to one button, and on expiry the box acts as if that button
 * was clicked. A click hides the box and then calls the callback with the button's index and the
 * object from SetCustomData. MessageBoxImp keeps one shared instance loaded from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

//消息提示框, 3个按钮
//可显示倒计时, 时间到自动点击某一按钮
public class MessageBox : UIBase
{
    /// <summary>
    /// btnIdx is the key of the clicked button, from 1 to 3.
    /// </summary>
    public delegate void MsgCallBack(int btnIdx, object customObj);

    class BtnItem
    {
        public UILabel lblText;
        public UILabel lblElapse;
        public UITable table;
        public GameObject go;
    }

    MessageBox.MsgCallBack callBack = null;

    /// <summary>
    /// Keyed 1 to 3, matching the child names btn1 to btn3.
    /// </summary>
    Dictionary<int, MessageBox.BtnItem> btns = new Dictionary<int, MessageBox.BtnItem>();
    TimeElapse timeElapse = new TimeElapse();
    /// <summary>
    /// Button that the countdown presses on expiry; 0 when no countdown is set.
    /// </summary>
    int btnElapseIdx = 0;
    /// <summary>
    /// Hide doesn't clear this, so it is passed to every later callback until replaced.
    /// </summary>
    object customData = null;

    /// <summary>
    /// Countdown label currently in use, or null when there is none.
    /// </summary>
    UILabel lblElapse;
    UILabel lblTitle;
    UILabel lblText;

    UIGrid grid;

    //显示信息框, 共3个按钮, 只显示若干按钮
    public void Show(string title, string text, MessageBox.MsgCallBack cb = null)
    {
        if (base.gameObject != null)
        {
            base.gameObject.SetActive(true);
        }
		
        SetBaseInfo(title, text, cb);
    }
    /// <summary>
    /// Hides every button so the next Show starts with none, stops any countdown and hides its
    /// label.
    /// </summary>
    public void Hide()
    {
        if (btns.ContainsKey(1))
        {
            btns[1].go.SetActive(false);
        }
        if (btns.ContainsKey(2))
        {
            btns[2].go.SetActive(false);
        }
        if (btns.ContainsKey(3))
        {
            btns[3].go.SetActive(false);
        }
        if (base.gameObject != null)
        {
            base.gameObject.SetActive(false);
        }
        timeElapse.End();
        if (lblElapse != null)
        {
            lblElapse.gameObject.SetActive(false);
            lblElapse = null;
        }
        btnElapseIdx = 0;
    }

    public void SetCustomData(object obj)
    {
        customData = obj;
    }

    /// <summary>
    /// Indexes outside the dictionary are ignored. The table is repositioned so the new text is
    /// laid out.
    /// </summary>
    public void SetBtnText(int btnIdx, string text)
    {
        if (btns.ContainsKey(btnIdx))
        {
            btns[btnIdx].lblText.text = text;
            btns[btnIdx].table.Reposition();
            btns[btnIdx].go.SetActive(true);
        }
        
    }

    public void SetBaseInfo(string title, string text, MessageBox.MsgCallBack cb)
    {
        lblTitle.text = title;
        lblText.text = text;
        callBack = cb;
    }

    /// <summary>
    /// btnIdx must be a dictionary key (1 to 3), or the lookup throws. Any earlier countdown label
    /// is hidden first, Begin ends any earlier timer, and the false argument shows plain seconds.
    /// </summary>
    public void SetLastTime(int btnIdx, int timeSec)
    {
        if (lblElapse != null)
        {
            lblElapse.gameObject.SetActive(false);
        }  
		
        lblElapse = btns[btnIdx].lblElapse;
        lblElapse.gameObject.SetActive(true);
        btnElapseIdx = btnIdx;
        timeElapse.Begin(timeSec, lblElapse, OnTimerOver, false, true);
    }

    /// <summary>
    /// Builds the references, then hides the box so it starts closed.
    /// </summary>
    protected void Awake()
    {
        InitComp();
        base.gameObject.SetActive(false);
    }

    private void InitComp()
    {
        btns.Clear();
		grid = UIHelper.SubComponentGet<UIGrid>(transform, "btns");
        for (int i = 1; i <= 3; ++i)
        {
            MessageBox.BtnItem itm = new MessageBox.BtnItem();
			string strFld = string.Format("{0}{1}", "btns/btn", i.ToString());
			UIButton uiBtn = UIHelper.SubComponentGet<UIButton>(transform, strFld);
			UITable trTab = UIHelper.SubComponentGet<UITable>(uiBtn.transform, "table");
			itm.table = trTab;
            itm.lblElapse = UIHelper.SubComponentGet<UILabel>(trTab.transform, "time");
            itm.lblText = UIHelper.SubComponentGet<UILabel>(trTab.transform, "text");
            itm.go = uiBtn.gameObject;
            btns[i] = itm;
            UIHelper.AddClickCallbackSelf(uiBtn.transform, OnClickBtn);

            itm.go.SetActive(false);
        }

		grid.Reposition();
        lblTitle = UIHelper.SubComponentGet<UILabel>(transform, "title");
        lblText = UIHelper.SubComponentGet<UILabel>(transform, "text");
    }

    /// <summary>
    /// Matches the clicked GameObject against each button to recover its index.
    /// </summary>
    private void OnClickBtn(GameObject go)
    {
        foreach (KeyValuePair<int, MessageBox.BtnItem> ite in btns)
        {
            if (ite.Value.go == go)
            {
                // Hide runs before the callback, so a box reopened from inside the callback stays
                // shown.
                Hide();

                if (callBack != null)
                {
                    callBack(ite.Key, customData);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Presses the button chosen in SetLastTime through the normal click path.
    /// </summary>
    private void OnTimerOver()
    {

        timeElapse.End();

		OnClickBtn(btns[btnElapseIdx].go);
    }

    private void OnDestroy()
    {
        callBack = null;

        base.OnDestroy();
    }
}

/// <summary>
/// Lazily created holder for one shared MessageBox. Init starts an asynchronous load, and Attach
/// returns null until OnUIReady has stored the box.
/// </summary>
public class MessageBoxImp
{
    private static MessageBoxImp m_Instance = null;
    private MessageBox msgBox = null;

    public static MessageBoxImp Ins
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = new MessageBoxImp();
            }

            return m_Instance;
        }
    }

    public MessageBoxImp()
    {

    }

    public MessageBox Attach()
    {
        return msgBox;
    }

    public void Init()
    {
        UIManager.Instance.LoadUI("UI/Prefab/message_box", OnUIReady);
    }

    /// <summary>
    /// Calls Close on msgBox directly, so Init's load must have completed first.
    /// </summary>
    public void UnInit()
    {
        msgBox.Close(20f);
        msgBox = null;
    }

    private void OnUIReady(UIBase ui)
    {
        msgBox = ui as MessageBox;
    }
}
