/*
 * Role-name dialog: Awake binds its close, confirm and random-name buttons and subscribes to the
 * create-role response, which OnDestroy unsubscribes. Confirm sends the typed name to the server;
 * the response sets the user's UID and nickname, broadcasts the data-update and name-success
 * messages, and closes the dialog. SetName lets other code fill the input field.
 */
using UnityEngine;
using UnityEngine.UI;
using Net;
using BestHTTP;
using rallario;

/// <summary>
/// 修改名字
/// </summary>
public class UIChangeName : UIBase
{
    UIInput iptName;
    GameObject btnClose;
    GameObject btnYes;
    GameObject btnRamdomName;

    void Awake()
    {
        base.Awake();
        iptName = transform.Find("iptName").GetComponent<UIInput>();
        btnClose = transform.Find("btnClose").gameObject;
        btnYes = transform.Find("btnYes").gameObject;
        btnRamdomName = transform.Find("btnRamdomName").gameObject;
        UIEventListener.Get(btnClose).onClick = Hide;
        UIEventListener.Get(btnYes).onClick = ChangeName;
        UIEventListener.Get(btnRamdomName).onClick = RamdomName;

        HttpHelper.HH.AddListener(CSCmdType.CS_CREATE_ROLE_RES, OnCreateRoleRes);

        // Paired with the DoInstruction call made in Hide when the dialog is cancelled.
        GuideMgr.Instance.FinishInstruction();
    }

    void OnDestroy()
    {
        base.OnDestroy();
        HttpHelper.HH.RemoveListener(CSCmdType.CS_CREATE_ROLE_RES, OnCreateRoleRes);
    }

    void OnCreateRoleRes(Message msg)
    {
        // A null message is ignored and the dialog stays open.
        if (msg != null)
        {
            CSCreateRoleRes data = msg.Body<CSCreateRoleRes>();

            UserMgr.Instance.SetUID(data.RoleData.Uid);
            UserMgr.Instance.SetNickName(data.RoleData.Name);
            Messenger.Broadcast("MSG_DATA_UPDATE");
            Messenger.Broadcast("MSG_GET_NAME_SUCCE");

            Close();
        }
    }

    void Hide(GameObject go)
    {
        DataStatistics.StatisticsClikButton("取消注册");
        Close();
        GuideMgr.Instance.DoInstruction();
    }

    void ChangeName(GameObject go)
    {
        DataStatistics.StatisticsClikButton("确定注册");

        // Only sends the request; the result arrives through OnCreateRoleRes.
        HttpHelper.HH.SendMsg(CSCmdType.CS_CREATE_ROLE_REQ, new CSCreateRoleReq
        {
            Name = iptName.value,
        });
    }

    void RamdomName(GameObject go)
    {
        DataStatistics.StatisticsClikButton("更换名字");
        // The random-name reply is not handled in this class; Sex is fixed at 1.
        HttpHelper.HH.SendMsg(CSCmdType.CS_RANDNAME_REQ, new CSRandNameReq
        {
            Sex = 1,
        });
    }

    public void SetName(string name)
    {
        iptName.value = name;
    }
}
