/*
 * Reference-counted wrapper around one loaded Unity AssetBundle and the AssetFile objects it
 * depends on. The count starts at 1, and AddRef and SubRef pass each change on to every entry of
 * dpList, so dependencies stay loaded as long as a dependent holds them. When SubRef drops the
 * count to zero, the bundle is unloaded together with its loaded assets, dpList is cleared and
 * OnDestroy fires so the owner can drop the entry. IsReady is true only when this file and,
 * recursively, all its dependencies have ready set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class AssetFile {
	public AssetBundle bundle;
	public bool ready = false;
	public string name;

	object _mainAsset;
	/// <summary>
	/// Starts with an empty handler so the class can raise the event without a null check.
	/// </summary>
	public event System.Action<AssetFile> OnDestroy = (a) =>{};

	public int id = -1;

	public List<AssetFile> dpList = new List<AssetFile>();
	private int count = 1;

	public AssetFile(int id, string name)
	{
		this.id = id;
		this.name = name;
	}

	public bool IsReady()
	{
		if(!ready) {
			return false;
		}

		for(int i = 0; i < dpList.Count; ++i) {
			if(!dpList[i].IsReady()) {
				return false;
			}
		}
	    return true;
	}

	public object mainAsset
	{
		get {
			if(_mainAsset != null) {
				return _mainAsset;
			}

			string[] arrStr = bundle.GetAllAssetNames();
			// Uses the first name from GetAllAssetNames as the main asset and caches the loaded
			// object. This requires bundle to be set and to hold at least one asset.
			_mainAsset = bundle.LoadAsset(arrStr[0]);
			return _mainAsset;
		}
	}

    public T Load<T>(string name) where T : UnityEngine.Object
    {
		UnityEngine.Object obj = bundle.LoadAsset<T>(name);

		if (obj == null)
		{
			Debugger.LogError("Read : Bundle {0} does not have asset {1}", this.name, name);
		}
		return bundle.LoadAsset<T>(name);
    }

	public void Dispose() {
		// Once the count has reached zero, further Dispose calls do nothing.
		if(count <= 0) {
			return;
		}

		SubRef();
	}
    //慎用
    [NoToLua]
    public void LoadAll()
    {

        bundle.LoadAllAssets();

    }
 
    [NoToLua]
    public void UnLoad(bool flag = true)
    {
        if (bundle != null)
        {
            bundle.Unload(flag);
            bundle = null;
        }
    }

	public void Destroy(bool flag) {
		if(bundle != null) {
			bundle.Unload(flag);
			bundle = null;
		}

		while(count-- > 0) {
			for(int i = 0; i < dpList.Count; ++i) {
				AssetFile f = dpList[i];
				f.SubRef();
			}
		}
		dpList.Clear();

		OnDestroy(this);
	}

	public void AddRef() {
		count ++;
		for(int i = 0; i < dpList.Count; ++i) {
			AssetFile f = dpList[i];
			f.AddRef();
		}
	}

	private void SubRef() {
		count --;

		for(int i = 0; i < dpList.Count; ++i) {
			AssetFile f = dpList[i];
			f.SubRef();
		}

		if(count <= 0) {
			if(bundle != null) {
				bundle.Unload(true);
				bundle = null;
			}

			dpList.Clear();
			OnDestroy(this);
		}
	}
}
