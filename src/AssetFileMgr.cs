/*
 * Loads AssetBundles by name in coroutines on a host MonoBehaviour and shares each bundle through
 * one reference-counted AssetFile per name. The constructor starts loading the platform manifest.
 * CoOpenFile waits for that manifest before it reads any bundle, and once it is loaded IsReady
 * turns true and the shader bundle is opened to warm up shaders. Open normalises the name, then
 * either calls AddRef on an existing table entry or creates a new one. CreateAssetFile recursively
 * creates or references every dependency the manifest lists. An entry leaves the table through its
 * AssetFile's OnDestroy event.
 */
using UnityEngine;
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;

public class AssetFileMgr {
	Dictionary<string, AssetFile> table;
	AssetBundleManifest manifest;
	MonoBehaviour mb;

	public static AssetFileMgr Instance {get; private set;}
	public bool IsReady {get; private set;}
	int count;

	public AssetFileMgr(MonoBehaviour behaviour) {
		Instance = this;

		IsReady = false;
		table = new Dictionary<string, AssetFile>();
		mb = behaviour;

		mb.StartCoroutine(InitManifest());
	}

	IEnumerator InitManifest() {
		string url = GetURL(LuaConst.osDir);
		using(WWW www = new WWW(url)) {
			yield return www;
			if (www.error != null)
				throw new Exception(string.Format("Couldn't open file {0}/{0}.manifest", LuaConst.osDir));

			AssetBundle bundle = www.assetBundle;
			manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

			bundle.Unload(false);
			www.Dispose();

			IsReady = true;

			Open("shaderlibs.unity3d", OnWarmupShader);

			Debugger.Log("AssetFileMgr start");
		}
	}

	void OnWarmupShader(AssetFile file) {

		file.LoadAll();
		Shader.WarmupAllShaders();
		Debugger.Log("Warnmup all shaders");
	}

	public AssetFile Open(string name, System.Action<AssetFile> OnLoad) {
		AssetFile f = null;
		// Example: "UI/Main" becomes "ui_main.unity3d". Every table key has this form, so
		// differently written paths reach the same entry.
		name = name.Replace('/', '_').ToLower();
		if(!name.EndsWith(".unity3d")) {
			name += ".unity3d";
		}

		if(table.TryGetValue(name, out f)) {
			f.AddRef();
			if(OnLoad != null){
					// An existing entry may still be loading, so the callback waits in GoReady
					// until the entry and its dependencies are ready.
					mb.StartCoroutine(GoReady(f, OnLoad));
			}
			return f;
		}

		f = CreateAssetFile(name);
		mb.StartCoroutine(CoOpenFile(f, OnLoad));
		return f;
	}

	public AssetFile Open(string name) {
		return Open(name, null);
	}

    IEnumerator GoReady(AssetFile asset, System.Action<AssetFile> OnReady) {
        while (!asset.IsReady()) {
            yield return null;
        }

        // Instance is null after Dispose, so a callback still pending after the manager is torn
        // down is skipped.
        if(OnReady != null && Instance != null) {
            OnReady(asset);
        }
    }

	IEnumerator CoOpenFile(AssetFile asset, System.Action<AssetFile> OnLoad) {
		while (!Caching.ready || manifest == null) {
			Debugger.Log("Caching no ready");
			yield return null;
		}

		string url = GetURL(asset.name);
		using (WWW www = new WWW(url)) {
			if (www == null) {
				Debugger.LogError(string.Format("Read file {0} failed", asset.name));
			}
			yield return www;

			if (www.error != null) {
				Debugger.LogError(string.Format("Read {0} failed: {1}", asset.name, www.error));
				// After a failed read, ready stays false, so IsReady keeps returning false for
				// this file and for every file that depends on it.
				yield break;
			}

			if (www.assetBundle == null) {
				Debugger.LogWarning("Asset bundle {0} does not have assetbundle", asset.name);
			}

			asset.bundle = www.assetBundle;

		}

		asset.ready = true;

		if (OnLoad != null && Instance != null)
		{

			// Dependencies load in their own coroutines and may finish after this bundle, so the
			// callback waits for the whole tree.
			while (!asset.IsReady()){
					yield return null;
			}
			OnLoad(asset);
		}
	}

	private void OnAssetFileClose(AssetFile file) {
		table.Remove(file.name);
	}

	AssetFile CreateAssetFile(string name) {
		AssetFile f = new AssetFile(count++, name);
		f.OnDestroy += OnAssetFileClose;
		// The entry is stored before its dependencies are walked, so a name that comes up again
		// during the recursion finds it in the table.
		table[name] = f;

		string[] arrStr = manifest.GetAllDependencies(name);
		for(int i = 0; i < arrStr.Length; ++i) {
			AssetFile dp = null;
			if(table.TryGetValue(arrStr[i], out dp)) {
				dp.AddRef();
				f.dpList.Add(dp);
				continue;
			}

			dp = CreateAssetFile(arrStr[i]);
			f.dpList.Add(dp);
			mb.StartCoroutine(CoOpenFile(dp, null));
		}

		return f;
	}

	string GetURL(string path) {
		string localPath = AssetPath.GetLocalPath(path);
		string url = null;
		// A copy in persistent data takes precedence over the one under streaming assets.
		if(System.IO.File.Exists(localPath)) {
			url = AssetPath.GetLocalURL(path);
		} else {
			url = AssetPath.GetStreamingDir(path);
		}
		return url;
	}

	public void Dispose() {
		foreach(AssetFile f in table.Values) {
			f.UnLoad(true);
		}
		table.Clear();
		mb = null;
		Instance = null;
		Debugger.Log("AssetFileMgr destroy");

	}
}
