/*
 * Drives the asset-bundle manager from Lua through the bindings LuaBinder registers. The
 * constructor inits the headless engine on the repository's Assets folder, builds the manager on a
 * host component and steps frames until it reports ready; the test then runs two Lua functions
 * with frames in between so the load callback can arrive.
 */
using System;
using System.IO;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// Lua reaches the asset bundles through AssetFileMgr as the game's wrap classes export it.
/// </summary>
public class LuaAssetFileTests : IDisposable
{
    class Host : MonoBehaviour { }

    readonly string persistent = TestGame.TempFolder("lua-asset-tests");
    readonly LuaState lua;

    public LuaAssetFileTests()
    {
        Headless.Init(Path.Combine(TestGame.Repo(), "Assets"), persistent);
        new AssetFileMgr(new GameObject("Client").AddComponent<Host>());
        // At most 60 steps; if the manager is still not ready, the Lua assert on IsReady fails
        // with 'manifest not loaded'.
        for (int i = 0; i < 60 && !AssetFileMgr.Instance.IsReady; i++) Headless.Step();
        lua = new LuaState();
        LuaBinder.Bind(lua);
    }

    public void Dispose()
    {
        lua.Dispose();
        AssetFileMgr.Instance.Dispose();
        TestGame.Remove(persistent);
    }

    static void Call(LuaState lua, string name)
    {
        // Looks up a global Lua function by name, calls it without arguments and disposes the
        // handle afterwards.
        LuaFunction f = lua.GetFunction(name);
        f.Call();
        f.Dispose();
    }

    [Fact]
    public void LuaOpensABundleByItsPathAndHearsWhenItIsLoadedAndDestroyed()
    {
        lua.DoString(@"
            function Open()
                local mgr = AssetFileMgr.Instance
                assert(mgr.IsReady, 'manifest not loaded')
                file = mgr:Open('UI/Prefab/Blocking', function(f) loaded = f end)
                assert(file.name == 'ui_prefab_blocking.unity3d', file.name)
                assert(not pcall(mgr.Open, mgr), 'Open without a name is refused')
            end
            function Check()
                assert(loaded == file, 'the callback gets the opened file')
                assert(file.ready and file:IsReady())
                file.OnDestroy = file.OnDestroy + function(f) destroyed = f.name end
                file:Destroy(false)
                assert(destroyed == 'ui_prefab_blocking.unity3d', 'OnDestroy reaches Lua')
                assert(AssetFileMgr.Instance:Open('UI/Prefab/Blocking').id ~= file.id, 'a destroyed file is opened anew')
            end");
        Call(lua, "Open");
        // Ten frames between Open and Check let the bundle load and the callback set loaded, which
        // Check asserts.
        Headless.RunFrames(10);
        Call(lua, "Check");
    }
}
