/*
 * Lazily created singleton for the challenge panel: LoadUI records a completion callback and loads
 * the panel once, OnloadChallenge stores the UIChalen and runs that callback, and both close
 * methods release it and clear the isExist guard.
 */
using UnityEngine;
using System;

public class ChalenMgr
{

    static ChalenMgr instance;
    UIChalen challenge;
    Action OnLoadFinish;
    bool isExist = false;

    public static ChalenMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChalenMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        // Stored before the guard, so a call while the panel exists still replaces the callback
        // used by later loads.
        OnLoadFinish = finish;
        if (isExist)
            return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Challenge", OnloadChallenge);
    }

    public void ReturnThisUI()
    {
        // Skips the isExist check, and the last stored callback runs again when this load
        // completes.
        UIManager.Instance.LoadUI("UI/Prefab/Challenge", OnloadChallenge);
    }

    void OnloadChallenge(UIBase obj)
    {
        challenge = obj as UIChalen;
        if(OnLoadFinish != null)
            OnLoadFinish();
    }

    public void CloseChalen()
    {
        if (challenge != null)
        {
            challenge.Close();
            challenge = null;
        }
        // Only this close path calls ShowMainUI; Close does not.
        HallSys.Instance.ShowMainUI(true);
        isExist = false;
    }

    public void Close()
    {
        if (challenge != null)
        {
            challenge.Close();
            challenge = null;
        }
        isExist = false;
    }
}
