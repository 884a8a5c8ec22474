/*
 * Opens and closes the storage panel through one lazily created shared instance, loading it
 * asynchronously on the first LoadUI. When the load returns, the stored callback runs, a shopPush
 * request is sent with the current level ID, and MSG_LOAD_STORAGE_FINISH is broadcast.
 * CloseStorage also shows the main UI again, while CloseSelf only removes the panel.
 */
using UnityEngine;

public class StorageMgr
{
    private static StorageMgr instance;
    private UIStorage storage;
    private System.Action OnLoadFinish;
    private bool isExist;

    public static StorageMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StorageMgr();
            }

            return instance;
        }
    }

    public void LoadUI(System.Action finish)
    {
        // Only the latest callback is kept, and a call made while the panel is already open or
        // loading starts no new load.
        OnLoadFinish = finish;
        if (isExist)
            return;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Storage", OnLoadStorage);
    }

    void OnLoadStorage(UIBase obj)
    {
        storage = obj as UIStorage;
        if (OnLoadFinish != null)
            OnLoadFinish();
        SdkSys.Instance.RequestPush("shopPush", LevelSys.Instance.GetCurLevelID().ToString());
        Messenger.Broadcast<string>("MSG_LOAD_STORAGE_FINISH", "MSG_LOAD_STORAGE_FINISH");
    }

    public void CloseStorage()
    {
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }

    public void CloseSelf()
    {
        if (storage != null)
        {
            storage.Close(20f);
            storage = null;
            instance = null;
        }
        isExist = false;
    }
}
