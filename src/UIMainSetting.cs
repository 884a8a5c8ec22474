/*
 * Settings panel with two subpanels, an about page and a redeem-code form; opening either one
 * hides the main settings group, and closing it restores the group. InitComp finds every child,
 * wires the buttons, starts both subpanels hidden and prebuilds the about text from the game
 * version and channel. Redeeming strips spaces from the code, rejects codes already marked in
 * ObscuredPrefs, sends a JSON query, grants the returned awards, marks the code locally and
 * reports it to a second URL.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using BestHTTP;
using Net;
using BestHTTP.JSON;

/// <summary>
/// 设置面板UI
/// </summary>

public class UIMainSetting : UIBase
{
    UIButton close;
    GameObject systemSet;
    GameObject abountMe;
    GameObject btnHelpClose;
    GameObject btnHelp;
    UILabel lblAbountMe;
    StringBuilder builder;
    GameObject cdkey;//兑换码
    GameObject btnCdkey;
    GameObject btnCdkeyClose;
    public GameObject btnCdkeyYes;
    public UIInput iptCdkey;
    public UILabel lblDecive;

    void InitComp()
    {
        // Transform.Find returns null for a path missing from the prefab, so the GetComponent or
        // gameObject access after it would throw.
        lblDecive = transform.Find("main_setting/lblDecive").GetComponent<UILabel>();

        close = (UIButton)UIHelper.SubComponentGet(transform, "main_setting/btn_close", typeof(UIButton).ToString());
        UIHelper.AddClickCallbackSelf(close.gameObject.transform, OnClickClose);
        btnHelp = transform.Find("main_setting/btn_HELP").gameObject;        
        btnCdkey = transform.Find("main_setting/btn_CDKEY").gameObject;
        systemSet = transform.Find("main_setting").gameObject;
        abountMe = transform.Find("AbountMe").gameObject;
        lblAbountMe = transform.Find("AbountMe/lblAbountMe").GetComponent<UILabel>();
        btnHelpClose =transform.Find("AbountMe/btn_close").gameObject;

        cdkey = transform.Find("Cdkey").gameObject;
        btnCdkeyClose = transform.Find("Cdkey/btn_close").gameObject;
        btnCdkeyYes = transform.Find("Cdkey/btnYes").gameObject;
        iptCdkey = transform.Find("Cdkey/Input").GetComponent<UIInput>();

        UIEventListener.Get(btnHelp).onClick = ShowAboutMe;
        UIEventListener.Get(btnHelpClose).onClick = HideAboutMe;
        UIEventListener.Get(btnCdkey).onClick = ShowCdkey;
        UIEventListener.Get(btnCdkeyClose).onClick = HideCdkey;
        UIEventListener.Get(btnCdkeyYes).onClick = GetCdkeyReward;        

        // Both subpanels start hidden, so only the main settings group shows when the panel opens.
        abountMe.SetActive(false);
        cdkey.SetActive(false);
        builder = new StringBuilder();
        builder.Append("火力前线\n");
        builder.Append("版本号：");
        builder.Append(SdkSys.GameVersion);
        builder.Append("\n");
        builder.Append("渠道：");
        builder.Append(SdkSys.ChannelName);
        builder.Append("\n");
        builder.Append("开发商：示例网络科技有限公司\n");
        builder.Append("客服QQ：12345678\n");
        builder.Append("客服电话：4000000000\n");
        builder.Append("客服邮箱：support@mail.example\n");
        builder.Append("免责声明：本游戏版权归示例互娱所有，游戏中的\n文字、图片等内容均为游所有者的个人态度或立场\n，示例互动（示例运营商）对此不承担任何法律责任。");
        lblDecive.text = "设备ID：" + SdkSys.UserID;
    }

    #region 兑换码
    /// <summary> 拼接兑换码 </summary>
    string CompoundCdKey()
    {
        // Example: the input " AB 12 " becomes "AB12" before it goes into the JSON object.
        string param = iptCdkey.value.Replace(" ", string.Empty);//去除空格
        Dictionary<string, object> keyData = new Dictionary<string, object>();
        keyData.Add("cdkey", param);
        keyData.Add("imei", string.Format("{0}", SdkSys.UserID));
        keyData.Add("gameid", string.Format("{0}", SdkSys.GameID));
        keyData.Add("channel", string.Format("{0}", SdkSys.ChannelID));
        keyData.Add("version", string.Format("{0}", SdkSys.GameVersion));
        // Lower-cased platform name, so RuntimePlatform.Android gives "android".
        keyData.Add("platform", Application.platform.ToString().ToLower());
        StringBuilder sb = new StringBuilder();
        sb.Append("?key=");
        // The JSON object is percent-encoded into the single key query value, giving a string of
        // the form ?key=%7B...%7D.
        sb.Append(System.Uri.EscapeDataString(Json.Encode(keyData)));
        return sb.ToString();
    }
    /// <summary> 领取兑换码 </summary>
    void GetCdkeyReward(GameObject go)
    {
        // Stripped the same way as in CompoundCdKey, so the local check and the request use the
        // same code.
        string key = iptCdkey.value.Replace(" ", string.Empty);
        if (!string.IsNullOrEmpty(key))
        {
            //检查是否有已领取奖励
            if (ObscuredPrefs.GetInt(key) == 0)
            {
                // A code never stored reads as 0; the result arrives in OnGetCdkeyReward.
                HttpHelper.HH.SendGetMsg(CompoundCdKey(), OnGetCdkeyReward, true, HttpConfig.CdKey_Get_URL);
            }
            else
            {
                // A nonzero value means this device already redeemed the code, so no request is
                // sent.
                TipMgr.Instance.setTipInfo("兑换码无效");
            }
        }
        else
        {
            TipMgr.Instance.setTipInfo("请输入兑换码");
        }
    }
    //领取兑换码奖励
    void OnGetCdkeyReward(HTTPRequest originalRequest, HTTPResponse response)
    {
        // Every return path of this method, failures included, closes UIBlocking.
        if (!response.IsSuccess)
        {
            UIBlocking.Instance.Close();
            return;
        }

        Dictionary<string, object> dicData = Json.Decode(response.DataAsText) as Dictionary<string, object>;
        // A response without errno is dropped silently, and an errno other than "0" shows the
        // server's errmsg; only "0" continues to granting.
        if (dicData.ContainsKey("errno"))
        {
            if (!dicData["errno"].ToString().Equals("0"))
            {
                UIBlocking.Instance.Close();
                TipMgr.Instance.setTipInfo(dicData["errmsg"].ToString());
                return;
            }
        }
        else
        {
            UIBlocking.Instance.Close();
            return;
        }

        if (dicData.ContainsKey("award"))
        {
            // Each award entry has type, item and num fields; for example, type 1, item 5 and num
            // 100 adds 100 of goods 5 as goods type 1.
            List<object> awards = dicData["award"] as List<object>;
            for (int i = 0; i < awards.Count; i++)
            {
                Dictionary<string, object> item = awards[i] as Dictionary<string, object>;
                GoodsFactory.AddGoods(new GoodsFactory.GoodsStandard()
                {
                    GoodsType = (GoodsFactory.Types)int.Parse(item["type"].ToString()),
                    GoodsID = int.Parse(item["item"].ToString()),
                    Number = int.Parse(item["num"].ToString()),
                });
            }
        }
        // Set even when the response has no award list, so GetCdkeyReward refuses this code from
        // then on.
        ObscuredPrefs.SetInt(iptCdkey.value.Replace(" ", string.Empty), 1);

        Messenger.Broadcast("MSG_DATA_UPDATE");
        TipMgr.Instance.setTipInfo("兑换成功");

        //上报服务端
        HttpHelper.HH.SendGetMsg(CompoundCdKey(), null, false, HttpConfig.CdKey_Report_URL);

        // The report request passes no callback, so its result is not checked before the overlay
        // closes.
        UIBlocking.Instance.Close();
    }
    #endregion

    void HideCdkey(GameObject go)
    {
        // The subpanel and the main group are toggled in opposite directions, so the two never
        // show together.
        cdkey.SetActive(false);
        systemSet.SetActive(true);
    }

    void ShowCdkey(GameObject go)
    {
        cdkey.SetActive(true);
        systemSet.SetActive(false);
    }

    void HideAboutMe(GameObject go)
    {
        abountMe.SetActive(false);
        systemSet.SetActive(true);
    }

    void ShowAboutMe(GameObject go)
    {
        abountMe.SetActive(true);
        systemSet.SetActive(false);
        // Reassigned on each open from the text built once in InitComp.
        lblAbountMe.text = builder.ToString();
    }

    void OnClickClose(GameObject go)
    {
        // Goes through the manager, so its isExist flag is cleared and DoInstruction runs.
        MainSettingMgr.Instance.Close();
    }

    void Awake()
    {
        base.Awake();
        InitComp();
    }

    void Update()
    {
    }
}
