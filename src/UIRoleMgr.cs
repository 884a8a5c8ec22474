/*
 * A lazily created single instance loads the role screen prefab, runs the caller's callback once
 * it arrives, and on close returns to the main hall UI.
 */
using System;
using UnityEngine;

public class UIRoleMgr
{
    private static UIRoleMgr instance;
    public static UIRoleMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIRoleMgr();
            }
            return instance;
        }
    }


    private UIRole role;

    private Action OnLoadFinish;
    /// <summary>
    /// Set before loading and cleared in CloseRole. A repeat LoadUI while it is set stores the new
    /// callback but starts no load, so that callback runs only if the first load is still pending.
    /// </summary>
    private bool isExist;
    public void LoadUI( Action finish)
    {
        OnLoadFinish = finish;
        if (isExist) return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Role", OnLoadRole);
    }

    private void OnLoadRole(UIBase obj)
    {
        role = obj as UIRole;
        if (OnLoadFinish != null) OnLoadFinish();
        SdkSys.Instance.RequestPush("rolePush", LevelSys.Instance.GetCurLevelID().ToString());
    }
    
    public void CloseRole()
    {
        if (role != null)
        {
            role.Close(20f);
            role = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
