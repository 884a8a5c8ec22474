/*
 * Switches scenes behind a loading screen, reports each finished load to a Lua callback, and
 * tracks objects to destroy on scene change. LoadLevel and LoadZipLevel raise a busy flag, block
 * input and open the loading prefab. The prefab's callback stores the slider, loads scene index 1
 * and queues the next step in GoLevel. When scene 1 reports in, OnLevelWasLoaded runs the Lua
 * callback, destroys tracked objects, runs Lua and .NET garbage collection, unblocks input and
 * fires GoLevel. GoLevel starts the async load, and CoLoadingLevel then drives the slider and
 * clears the busy flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LuaInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = LuaInterface.Debugger;

public class SceneMgr {
    /// <summary>Build indices of the scenes: the Main scene holds the hall and its level selection.</summary>
    public static class LevelID
    {
        public const int SELECT_LEVEL_ID = 2;
    }

    public static SceneMgr Instance { get; private set; }
    /// <summary>
    /// Objects registered through AddAutoDestruct; all are destroyed and the list emptied whenever
    /// Collect runs, that is on scene 1 and on Dispose.
    /// </summary>
    private List<GameObject> autoDestroy = new List<GameObject>();
    private int curLevel = 0;
    /// <summary>
    /// Set from the start of LoadLevel or LoadZipLevel until CoLoadingLevel finishes; while it is
    /// set, further load requests are dropped.
    /// </summary>
    private bool loading = false;
    private LuaState lua;
    private MonoBehaviour mb;
    /// <summary>
    /// Bundle of the level opened by LoadZipLevel, kept until the target scene reports in and then
    /// unloaded.
    /// </summary>
    private AssetFile file;

    private UISlider slider;
    private UIBase uiLoading;
    /// <summary>
    /// Deferred start of the real scene load; it is set by the loading-prefab callback, then run
    /// once and cleared when scene 1 reports in.
    /// </summary>
    private Action GoLevel;

    public SceneMgr(MonoBehaviour mb)
    {
        Instance = this;
        lua = LuaClient.GetMainState();
        this.mb = mb;

        // The blocking UI needs the asset system, so its creation waits in a coroutine instead of
        // running here.
        mb.StartCoroutine(LoadBlocking());
        CmdTable.RegisterCommand("LoadLevel", CmdLoadLevel);
        Debug.Log("SceneMgr start");
    }

    private void CmdLoadLevel(params string[] args)
    {
        // args[1] is the scene name; calls with fewer than two entries are ignored.
        if (args.Length < 2) return;
        LoadLevel(args[1]);
    }

    private IEnumerator LoadBlocking()
    {
        // Polls once per frame until the asset manager is ready.
        while (!AssetFileMgr.Instance.IsReady)
        {
            yield return null;
        }

        UIBlocking ui = new UIBlocking();
        ui.Init();
    }

    void CallFunction(LuaFunction func, int level)
    {
        // Passes the level as the only argument; the begin and end calls bracket the protected
        // call.
        func.BeginPCall();
        func.Push(level);
        func.PCall();
        func.EndPCall();        
    }

    public void Dispose()
    {
        Collect();

        Instance = null;
        mb = null;
        Debug.Log("SceneMgr destroy");
    }

    public void OnLevelWasLoaded(int level, LuaFunction func)
    {
        // Scene 1 is the intermediate loading scene, so the previous level's objects and memory
        // are freed here before the real target loads.
        if (level == 1)
        {
            CallFunction(func, level);
            Collect();

            lua.LuaGC(LuaGCOptions.LUA_GCCOLLECT, 0);
            Resources.UnloadUnusedAssets();
            GC.Collect();
            PlayerPrefs.Save();

            UIManager.Instance.BlockInput(false);
            // GoLevel must already be set here; Unity's LoadScene completes on a later frame,
            // which lets the loading-prefab callback assign it after calling LoadScene.
            this.GoLevel();
            GoLevel = null;

        }
        else if (level == 0)
        {
            curLevel = 0;
        }
        else
        {
            // A level of -1 is treated as 3 and so also gets DOTween initialised; for example,
            // level -1 stores curLevel 3 and passes 3 to Lua.
            curLevel = (level == -1) ? 3 : level;
            if (file != null)
            {
                // The target scene has loaded, so the bundle of the zip level is released here.
                file.UnLoad(false);
                file = null;
            }

            if (curLevel >= 3)
            {
                DOTween.Init();
            }
            CallFunction(func, curLevel);
            Debug.Log("level loaded: {0}", level);
        }
    }
    
    private IEnumerator CoLoadingLevel(string name)
    {
        yield return null;
        
        AsyncOperation ao =SceneManager.LoadSceneAsync(name);
        float progress = 0.0f;

        // Ends only when both the slider and the async operation reach 1. The timer grows by 2 per
        // unscaled second, and the slider shows the smaller of timer and real progress, so the bar
        // takes at least half a second to fill. For example, after 0.25 s with progress 0.9 it
        // shows 0.5.
        while (slider.value < 1 || ao.progress < 1)
        {
            progress += Time.unscaledDeltaTime*2.0f;
            float min = Mathf.Min(progress, ao.progress);
            slider.value = min;
            yield return null;
        }

        // Holds the full bar for 0.8 real seconds, unaffected by time scale, before closing.
        yield return new WaitForRealSeconds(0.8f);
        slider.value = 1.0f;

        // New load requests are accepted again only from this point.
        loading = false;
        uiLoading.Close(20f);
        uiLoading = null;
    }

    void OnLoadLevelAsset(AssetFile file)
    {
        this.file = file;
        // The name of the opened bundle is used as the name of the scene to load.
        mb.StartCoroutine(CoLoadingLevel(file.name));
    }

    public void LoadZipLevel(string name)
    {
        if (loading)
        {
            return;
        }
        loading = true;

        Action<UIBase> OnLoad = delegate(UIBase ui)
        {
            InitLoadIng(ui, name);

            // Scene index 1 is loaded synchronously as a step between levels; the requested scene
            // loads only after it reports in.
            SceneManager.LoadScene(1);
            GoLevel = delegate()
            {
                // For zip levels the bundle is opened first, and the async scene load starts from
                // its callback.
                AssetFileMgr.Instance.Open(name, OnLoadLevelAsset);
            };
        };

        // Balanced by the BlockInput(false) that runs in OnLevelWasLoaded for scene 1.
        UIManager.Instance.BlockInput(true);
        UIManager.Instance.LoadUI("UI/Prefab/Loading", OnLoad);
    }

    void InitLoadIng(UIBase ui, string name)
    {
        uiLoading = ui;
        Transform tr = UnGfx.FindNode(ui.transform, "progress");
        slider = tr.gameObject.GetComponent<UISlider>();
        slider.value = 0.0f;

        // For Login the progress bar is hidden, though the slider still receives values.
        if (name == "Login")
        {
            tr.gameObject.SetActive(false);
        }
    }

    public void LoadLevel(string name)
    {
        if (loading)
        {
            return;
        }
        loading = true;

        Action<UIBase> OnLoad = delegate (UIBase ui)
        {
            InitLoadIng(ui, name);

            SceneManager.LoadScene(1);

            GoLevel = delegate()
            {
                mb.StartCoroutine(CoLoadingLevel(name));
            };
        };

        UIManager.Instance.BlockInput(true);
        UIManager.Instance.LoadUI("UI/Prefab/Loading", OnLoad);
    }

    public int GetCurLevelId()
    {
        return curLevel;
    }

    public void AddAutoDestruct(GameObject obj)
    {
        autoDestroy.Add(obj);
    }

    public void RemoveAutoDestruct(GameObject obj)
    {
        autoDestroy.Remove(obj);
    }

    void Collect()
    {
        // Destroys each registered object, then empties the list so later calls start fresh.
        for (int i = 0; i < autoDestroy.Count; i++)
        {
            UnityEngine.Object.Destroy(autoDestroy[i]);
        }

        autoDestroy.Clear();
    }
}
