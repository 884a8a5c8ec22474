/*
 * Manages a single PVP entry panel. LoadUI requests the panel once and runs the latest finish
 * callback when it arrives. CloseSelf closes the panel and clears the guard so the next LoadUI
 * loads it again, and Close also restores the hall main UI.
 */
using System;
using UnityEngine;

public class PVPEntryMgr
{
    private static PVPEntryMgr instance;
    private UIPVPEntry pvpEntry;
    private bool isExist;
    private Action OnLoadFinish;

    public PVPEntryMgr()
    {

    }

    public static PVPEntryMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVPEntryMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// While a load is pending or the panel is open, a call only replaces the stored callback; if
    /// the panel has already arrived, that callback never runs.
    /// </summary>
    public void LoadUI(Action finish)
    {
        OnLoadFinish = finish;
        if(isExist)
        {
            return;
        }

        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/PVPEntry", OnLoadPVPEntry);
    }

    private void OnLoadPVPEntry(UIBase obj)
    {
        pvpEntry = obj as UIPVPEntry;
        if (OnLoadFinish != null)
            OnLoadFinish();
        InitUI();
        AddEvent();
    }

    private void InitUI()
    {

    }

    private void AddEvent()
    {

    }

    private void RemoveEvent()
    {

    }

    private void GotoRankReward(GameObject go)
    {
        
    }

    public void CloseSelf()
    {
        RemoveEvent();
        if (pvpEntry != null)
        {
            pvpEntry.Close(20);
            pvpEntry = null;
        }
        isExist = false;
    }

    public void Close()
    {
        
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }
}
