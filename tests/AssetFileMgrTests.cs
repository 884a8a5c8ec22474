/*
 * Each test starts a fresh headless world over the repository's Assets and a temporary persistent
 * folder, writes a text manifest and four small bundles there as files, and builds an AssetFileMgr
 * on a throwaway host component. Two frames then pass so the manifest is read before any test
 * opens a bundle. Tests open bundles by name and run frames until the loads finish, then check
 * readiness, dependencies and reference counts. Dispose releases the manager first, deletes each
 * written file, then removes the persistent folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// AssetFileMgr opening bundles by the manifest's dependencies. The test bundles are written as
/// downloaded copies (under persistent data, which wins over streaming assets) and removed after.
/// </summary>
public class AssetFileMgrTests : IDisposable
{
    /// <summary>
    /// An empty component, only to give AssetFileMgr the MonoBehaviour its constructor takes.
    /// </summary>
    class Host : MonoBehaviour { }

    /// <summary>
    /// Every path Write creates is kept here so Dispose can delete it again.
    /// </summary>
    readonly List<string> written = new List<string>();
    readonly AssetFileMgr mgr;

    void Write(string bundle, string text)
    {
        string path = AssetPath.GetLocalPath(bundle);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        written.Add(path);
    }

    public AssetFileMgrTests()
    {
        Headless.Init(Path.Combine(TestGame.Repo(), "Assets"), TestGame.TempFolder("assetfilemgr"));
        // The manifest chains view to common to atlas, so view reaches atlas only indirectly;
        // test_broken depends on test_missing, which is never written.
        Write(LuaConst.osDir, "asset AssetBundleManifest\n+ AssetBundleManifest\n"
            + "  test_view.unity3d: test_common.unity3d\n"
            + "  test_common.unity3d: test_atlas.unity3d\n"
            + "  test_atlas.unity3d:\n"
            + "  test_broken.unity3d: test_missing.unity3d\n");
        Write("test_view.unity3d", "asset View\nView\n  btn\n");
        Write("test_common.unity3d", "asset Common\nCommon\n");
        Write("test_atlas.unity3d", "asset Atlas\nAtlas\n");
        Write("test_broken.unity3d", "asset Broken\nBroken\n");
        mgr = new AssetFileMgr(new GameObject("host").AddComponent<Host>());
        // The first test asserts IsReady straight away, so the manifest must already be read when
        // the constructor returns.
        Headless.RunFrames(2);
    }

    public void Dispose()
    {
        mgr.Dispose();
        foreach (string f in written) File.Delete(f);
        TestGame.Remove(Application.persistentDataPath);
    }

    [Fact]
    public void ABundleIsReadyOnlyWithItsDirectAndIndirectDependencies()
    {
        Assert.True(mgr.IsReady);
        AssetFile ready = null;
        // "Test/View" opens the file named test_view.unity3d, as the assertions below check.
        AssetFile file = mgr.Open("Test/View", f => ready = f);
        Headless.RunFrames(3);

        Assert.Same(file, ready);
        Assert.Equal("test_view.unity3d", file.name);
        Assert.Equal(new[] { "test_atlas.unity3d", "test_common.unity3d" }, file.dpList.Select(d => d.name).OrderBy(n => n));
        Assert.True(file.dpList.TrueForAll(d => d.IsReady()));
        Assert.NotNull(file.Load<GameObject>("View").transform.Find("btn"));

        // A dependency that cannot be read keeps its dependant from ever becoming ready.
        bool brokenReady = false;
        // test_missing has no file, so this dependency never loads.
        AssetFile broken = mgr.Open("test_broken", f => brokenReady = true);
        Headless.RunFrames(10);
        Assert.False(brokenReady);
        Assert.False(broken.IsReady());
    }

    [Fact]
    public void EachOpenHoldsAReferenceAndTheLastDisposeUnloadsTheBundleAndItsDependencies()
    {
        AssetFile first = mgr.Open("test_view");
        Headless.RunFrames(3);
        AssetFile again = mgr.Open("test_view");
        Assert.Same(first, again);
        List<AssetFile> deps = new List<AssetFile>(first.dpList);

        // first and again are one object opened twice, so this Dispose drops only one reference
        // and the bundle stays loaded.
        first.Dispose();
        Assert.NotNull(first.bundle);
        again.Dispose();
        Assert.Null(first.bundle);
        Assert.True(deps.TrueForAll(d => d.bundle == null));

        AssetFile reopened = mgr.Open("test_view");
        // Once the last reference is gone, an open builds a new AssetFile with a new id rather
        // than reusing the unloaded one.
        Assert.NotSame(first, reopened);
        Assert.NotEqual(first.id, reopened.id);
    }
}
