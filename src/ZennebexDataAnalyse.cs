#if UNITY_ANDROID

using System.Collections.Generic;
using UnityEngine;

public class ZennebexDataAnalyse
{
    private static string JAVA_CLASS = "com.zennebex.sdk.dataAnalyse.EventData";
    private static string UNTIFY_CLASS = "com.unity3d.player.UnityPlayer";
    private static AndroidJavaObject dcZennebexDataAnalyse = new AndroidJavaObject(JAVA_CLASS);
    private static AndroidJavaObject jo = dcZennebexDataAnalyse.CallStatic<AndroidJavaObject>("getInstance");
    private static AndroidJavaClass unityClass = new AndroidJavaClass(UNTIFY_CLASS);

    public static void init(string appid, string channel, string gameVer, string verFlag, string uid, string address)
    {
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("init", currentActivity, appid, channel, gameVer, verFlag, uid, address);
    }

    public static void custom(string eventId, Dictionary<string, string> dictionary)
    {
        if (eventId == null)
        {
            return;
        }
        using (AndroidJavaObject hashMap = dicToMap(dictionary))
        {
            jo.Call("custom", eventId, hashMap);
        }
    }

    public static void pay(string pointid, string price, string result, string returnCode, string payMethod)
    {
        jo.Call("pay", pointid, price, result, returnCode, payMethod);
    }


    public static AndroidJavaObject dicToMap (Dictionary<string, string> dictionary) {
        if (dictionary == null) {
            return null;
        }

        AndroidJavaObject hashMap = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, string> pair in dictionary) {
            hashMap.Call<string> ("put", pair.Key, pair.Value);
        }
        return hashMap;
    }

}
#endif
