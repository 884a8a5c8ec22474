/*
 * Loads UI prefabs from asset bundles, instantiates them, assigns their draw depths and counts
 * requests to block input. Instantiate ties each instance to its bundle through a DestroyAsset
 * component and subscribes to its close event. It then files the panel in one of two lists: uiList
 * for panels whose depth is managed, noDepthList for those flagged beKeepDepth. Managed panels are
 * stacked in list order, each starting 10 above what the previous SetDepth returned, and the stack
 * is renumbered from 1 whenever one is removed.
 */
using System;
using System.Collections.Generic;

public class UIManager
{
    public static UIManager Instance;

    public UIManager()
    {
        Instance = this;
    }

    #region 资源释放

    public void Dispose()
    {
        Instance = null;
        DestroyList(uiList);
        DestroyList(noDepthList);
    }

    #endregion

    #region 生成UI

    public void LoadUI(string name)
    {
        Action<AssetFile> onLoad = delegate(AssetFile file)
        {
            // The prefab inside the bundle is named by the last path segment; for example,
            // "UI/Prefab/Loading" loads prefab "Loading".
            name = name.Substring(name.LastIndexOf('/') + 1);
            Instantiate(file, name);
        };
        AssetFileMgr.Instance.Open(name, onLoad);
    }

    public void LoadUI(string name, Action<UIBase> OnLoad)
    {
        Action<AssetFile> onLoad = delegate(AssetFile file)
        {
            name = name.Substring(name.LastIndexOf('/') + 1);
            UIBase uiBase = Instantiate(file, name);
            // The caller's callback receives the instance after it has been initialised and
            // listed.
            OnLoad(uiBase);
        };
        AssetFileMgr.Instance.Open(name, onLoad);
    }

    #endregion

    #region 销毁UI

    public void CloseUI(UIBase ui, float time = 10)
    {
        ui.Close(time);
    }

    public void CloseUI(string name)
    {
        // Searches only managed panels, so beKeepDepth panels cannot be closed by name.
        UIBase ui = uiList.Find(p => { return p.name == name; });
        ui.Close(20);
    }

    #endregion

    #region BlockInput

    protected int blockCount = 0;
    public void BlockInput(bool flag)
    {
        // A nested counter: input stays blocked until every true call has a matching false; for
        // example, true, true, false leaves 1 and input still blocked.
        blockCount += flag ? 1 : -1;
        UICamera c = UICamera.eventHandler;
        if (blockCount <= 0)
        {
            // Lets events reach the UI layer again; the mask of 0 below makes the UI camera
            // deliver events to no layer.
            c.eventReceiverMask = 1 << UnityEngine.LayerMask.NameToLayer("UI");
        }
        else
        {
            c.eventReceiverMask = 0;
        }
    }
    #endregion

    #region 管理UI depth
    /// <summary>
    /// Gap left between the depth ranges of consecutive managed panels.
    /// </summary>
    private const int delta = 10;

    /// <summary>
    /// Base depth for the next managed panel.
    /// </summary>
    protected int maxDepth2D = 1;
    protected List<UIBase> noDepthList = new List<UIBase>();
    protected List<UIBase> uiList = new List<UIBase>();
    /// <summary>
    /// 加入ui到链表
    /// </summary>
    /// <param name="ui"></param>
    public void AddToList(UIBase ui)
    {
        // beKeepDepth panels keep their own depth and are never stacked.
        if (ui.beKeepDepth)
        {
            return;
        }

        // For example, base 1 and SetDepth returning 3 set the next base to 13.
        maxDepth2D = ui.SetDepth(maxDepth2D) + delta;

        uiList.Add(ui);
    }

    /// <summary>
    /// 移除ui从链表
    /// </summary>
    /// <param name="ui"></param>
    public void RemoveFromList(UIBase ui)
    {
        if (ui.beKeepDepth)
        {
            noDepthList.Remove(ui);
            return;
        }

        //if not exist ui in list , return
        if (!uiList.Remove(ui))
        {
            // A panel not in the list leaves all depths unchanged.
            return;
        }

        //re compute ui 's depth
        int still = 1;
        // Renumbers the remaining panels from 1 in list order, closing the gap. For example, with
        // bases 1, 11 and 21 and each SetDepth returning its base, removing the middle panel
        // leaves 1 and 11 and a next base of 21.
        for (int i = 0; i < uiList.Count; i++)
        {
            still = uiList[i].SetDepth(still) + delta;
        }

        maxDepth2D = still;
    }

    private void DestroyList(List<UIBase> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Null entries are skipped, and the list is emptied afterwards either way.
            if (list[i] != null)
            {
                list[i].Quit();
            }
        }
        list.Clear();
    }

    UIBase Instantiate(AssetFile file, string uiName)
    {
        var prefab = file.Load<UnityEngine.GameObject>(uiName);
        var uiObject = UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject;
        // The DestroyAsset component holds the bundle alongside the instance.
        var destroyObject = UnGfx.GetSafeComponent<DestroyAsset>(uiObject);
        destroyObject.file = file;

        UIBase uiBase = uiObject.GetComponent<UIBase>();
        uiBase.Init();
        // Closing the panel removes it from whichever list holds it.
        uiBase.OnUIClosed += OnUIClosed;

        AddUIToList(uiBase);
        return uiBase;
    }

    void OnUIClosed(UIBase ui)
    {
        if (!ui.beKeepDepth)
        {
            RemoveFromList(ui);
        }
        else
        {
            noDepthList.Remove(ui);
        }
    }

    void AddUIToList(UIBase ui)
    {
        if (!ui.beKeepDepth)
        {
            AddToList(ui);
        }
        else
        {
            noDepthList.Add(ui);
        }
    }
    #endregion
}
