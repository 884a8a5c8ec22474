#if !UNITY_EDITOR
using UnityEngine;
using System.Collections.Generic;
using System;
using LuaInterface;
using CodeStage.AntiCheat.ObscuredTypes;

public class SdkSys
{
    public static SdkSys Instance { get; private set; }

    AndroidJavaClass jvClass;
    bool IsClickExit = false;
    AndroidJavaObject jvObject;

    private static Dictionary<string, int> oz;
    public static string ChannelID;
    public static string GameID;
    public static string GameVersion;
    public static string UserID;
    public static string TalkingDataAppID;
    public static string BuglyAppID;
    public static string ChannelName;
    public static string MacAddress;
    public static string ScreenWidth;
    public static string ScreenHeight;

    public SdkSys()
    {
        Instance = this;

        IsClickExit = false;

        jvClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jvObject = jvClass.GetStatic<AndroidJavaObject>("currentActivity");

        ChannelID = GetAndroidArgs("channelid");
        GameID = GetAndroidArgs("gameid");
        GameVersion = GetAndroidArgs("gameversion");
        UserID = GetAndroidArgs("userid");
        TalkingDataAppID = GetAndroidArgs("tga_appid");
        BuglyAppID = GetAndroidArgs("buglyappid");
        ChannelName = GetAndroidArgs("channelname");
        MacAddress = GetAndroidArgs("macaddress");
        ScreenWidth = GetAndroidArgs("screenwidth");
        ScreenHeight = GetAndroidArgs("screenheight");

        ThirdSdkInit();
    }

    void ThirdSdkInit()
    {
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ObscuredPrefs.Save();
            jvObject.Call("dialog_Exit");
        }
    }

    public void GameFocus(bool isFocus)
    {

        if (isFocus)
        {

        }
        else
        {
            ObscuredPrefs.Save();
            Debugger.Log("lost screen");
        }
    }

    public void Dispose()
    {

    }

    public string GetAndroidArgs(string typeName)
    {
        string value = string.Empty;
        if (jvObject != null)
        {
            value = jvObject.Call<string>("androidArgs", typeName);
        }
        return value;
    }

    public void CallBack(string result)
    {
        string[] datas = result.Split('|');
        string argsType = datas[0];
        switch (argsType)
        {
            case "pay":
                ReceivePay(datas[1], datas[2], datas[3], datas[4], datas[5]);
                break;
            case "dialog_Exit":
                ComeBackGame(datas[1]);
                break;
            case "ui_push":
                ReceivePushAndPop(datas[1], datas[2], datas[3]);
                break;
        }
    }

    public void ComeBackGame(string resumeGame)
    {
        if (resumeGame.Equals("1"))
        {
        }
    }

    public void RequestPay(string pointID, string position,string level, int type)
    {
        if (Debug.isDebugBuild)
        {
            string callFromAndroid = "pay|" + pointID + "|1|0|test|0";
            CallBack(callFromAndroid);
        }
        else
        {
            PauseMgr.PauseGame();
            Debugger.Log("Sdk request pay:" + pointID);
            jvObject.Call("pay", pointID, position, level, type);
        }
    }

    private void ReceivePay(string pointID, string result, string price, string payMethod, string returnCode)
    {
        Debugger.Log("Sdk request callBack:" + pointID + "---->result:" + result);
        BuyMgr.Instance.BuyCallBack(pointID, result.Equals("1"));
    }

    public void RequestPush(string where, string level)
    {
        string points = BuyMgr.Instance.GetCannotBuyPayPoints();
        PauseMgr.PauseGame();
        Debugger.Log(where + "_" + points);
        jvObject.Call("zennebexPU", where, level, points);
    }

    public void RequestPop(string pointID, string position, string level, int type = 0)
    {
        if (Debug.isDebugBuild)
        {
            string callFromAndroid = "pay|" + pointID + "|1|0|test|0";
            CallBack(callFromAndroid);
        }
        else
        {
            Debugger.Log("Sdk request pop:" + pointID);
            PauseMgr.PauseGame();
            jvObject.Call("zennebexShow", pointID, position, level, type);
        }
    }

    private void ReceivePushAndPop(string result, string point, string wehere_level)
    {
        if (!result.Equals("1"))
        {
            PauseMgr.ResumeGame();
        }
    }

    public void ShowMoreGames()
    {
        jvObject.Call("moreGame");
    }

}

#endif
