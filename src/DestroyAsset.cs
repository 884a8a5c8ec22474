/*
 * Disposes the asset files attached to a GameObject when Unity destroys it. It also offers delayed
 * destruction that is registered with SceneMgr for auto-destruct until OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyAsset : MonoBehaviour {
    public AssetFile file;
    public List<AssetFile> list = new List<AssetFile>();
    void OnDestroy() {
        if (file != null) {
            file.Dispose();
            file = null;
        }
        for (int i = 0; i < list.Count; i++) {
            list[i].Dispose();
        }
        list.Clear();
        if (SceneMgr.Instance != null) SceneMgr.Instance.RemoveAutoDestruct(gameObject);    //remove auto destruct
    }
    public void Add(AssetFile af) {
        list.Add(af);
    }
    public void Destroy(float time = 20) {
        // A time of zero destroys at once without registering. Any other value, including the
        // default 20 seconds, registers first and then schedules Unity's delayed destroy.
        if (time == 0) {
            Destroy(gameObject);
        }
        else {
            SceneMgr.Instance.AddAutoDestruct(gameObject);  //add auto destruct
            Destroy(gameObject, time);
        }
    }
}
