/*
 * Keeps gun preview models under one anchor transform and shows them one at a time. Each model is
 * spawned from the "PreLoad" pool on its first request and cached by its full model name.
 * ChangeGun hides the previous model and activates the requested one. UnInitialize returns every
 * cached model to the pool and resets its transforms.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class UIGun
{
    private Dictionary<string, GameObject> gunModels;
    private Transform gunPoint;
    public GameObject CurGunModel;
    private SpawnPool PreLoadPool;

    public UIGun(Transform tr)
    {
        gunModels = new Dictionary<string, GameObject>();
        gunPoint = tr;
        // The pool is looked up at construction, so the "PreLoad" pool must already be registered
        // when a UIGun is created.
        PreLoadPool = PoolManager.Pools["PreLoad"];
    }

    public void UnInitialize()
    {
        Dictionary<string, GameObject>.Enumerator itr = gunModels.GetEnumerator();
        while (itr.MoveNext())
        {
            PreLoadPool.Despawn(itr.Current.Value.transform, PreLoadPool.transform);
            var item = itr.Current;
            // The mesh child's rotation is set to (0, -90, -90) here, not to the (-90, 0, 0) that
            // ChangeGun gives it on first spawn.
            item.Value.GetComponentInChildren<MeshRenderer>(true).transform.localEulerAngles = new Vector3(0, -90, -90);
            itr.Current.Value.transform.localPosition = Vector3.zero;
        }
    }

    public void ChangeGun(string modelName, float size)
    {
        GameObject go = null;
        if (!gunModels.TryGetValue(modelName, out go))
        {
            // The prefab name is the text after the last '/': "Weapons/Guns/AK" gives "AK".
            // Without a slash, LastIndexOf returns -1 and the whole string is used.
            string prefabName = modelName.Substring(modelName.LastIndexOf("/") + 1);
            go = PreLoadPool.Spawn(prefabName).gameObject;
            go.transform.SetParent(gunPoint);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.GetComponentInChildren<MeshRenderer>().transform.localEulerAngles = new Vector3(-90, 0, 0);
            go.transform.localScale = new Vector3(size, size, size);
            // Copies the anchor's layer onto all of its descendants, including the new model, so
            // it renders on the same layer.
            UnGfx.SetLayerRecursively(gunPoint.transform, gunPoint.gameObject.layer);
            // The cache key is the full model name, so two paths ending in the same prefab name
            // produce two spawned models.
            gunModels.Add(modelName, go);
        }

        // Asking for the model already shown changes nothing.
        if (CurGunModel == go)
        {
            return;
        }

        if (CurGunModel != null)
        {
            // The previous model is hidden and its transform reset but stays cached for the next
            // switch.
            CurGunModel.SetActive(false);
            CurGunModel.transform.localPosition = Vector3.zero;
            CurGunModel.transform.localEulerAngles = Vector3.zero;
        }

        CurGunModel = go;
        CurGunModel.SetActive(true); 
    }
}
