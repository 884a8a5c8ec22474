/*
 * Shows a hero preview model holding a gun, for UI screens. Heroes are cached by "Hero_" plus
 * their config ID. Each is spawned from the "PreLoad" pool using the prefab named by the ModelRes
 * table, then set up through ActorFactory. ChangePlayer moves every cached gun to the current
 * hero's "hand_R" bone, so ChangeGun needs a hero set first through Initialize or ChangePlayer.
 * Everything under the hero and the hand is put on the "UI" layer. PlayUIAnimation runs a "Salute"
 * coroutine on a caller-supplied MonoBehaviour and passes PlayMemuIdle as its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class UIPlayer
{
    private PlayerDataComp curPlayerData;

    /// <summary>
    /// The current hero's "hand_R" node; it stays null until ChangePlayer runs, and ChangeGun
    /// parents new guns to it.
    /// </summary>
    private GameObject gunPoint;

    private GameObject curGunModel;

    private GameObject curPlayerModel;

    private Dictionary<string, GameObject> gunModels;

    private Dictionary<string, GameObject> playerModels;

    private SpawnPool PreLoadPool;

    private AnimComponent curAnimComponent;

    /// <summary>
    /// The MonoBehaviour that started the salute coroutine, kept for PlayMemuIdle.
    /// </summary>
    private MonoBehaviour curMB; 

    public UIPlayer()
    {
        gunModels = new Dictionary<string, GameObject>();
        playerModels = new Dictionary<string, GameObject>();
        PreLoadPool = PoolManager.Pools["PreLoad"];
    }

    public void Initialize(int configID, GameObject objParent, PlayerDataComp heroData, int size)
    {
        ChangePlayer(configID, objParent.transform, heroData, size);
    }

    public void UnInitialize()
    {
        Dictionary<string, GameObject>.Enumerator itr = playerModels.GetEnumerator();
        while (itr.MoveNext())
        {
            PreLoadPool.Despawn(itr.Current.Value.transform, PreLoadPool.transform);
            itr.Current.Value.transform.localPosition = Vector3.zero;
            itr.Current.Value.SetActive(false);
        }

        itr = gunModels.GetEnumerator();
        while (itr.MoveNext())
        {
            PreLoadPool.Despawn(itr.Current.Value.transform, PreLoadPool.transform);
            itr.Current.Value.transform.localPosition = Vector3.zero;
            itr.Current.Value.SetActive(false);
        }
    }

    public void ChangePlayer(int configID, Transform objParent, PlayerDataComp heroData, int size)
    {
        GameObject go = null;
        // The key is built from the config ID, e.g. 1001 gives "Hero_1001".
        if (!playerModels.TryGetValue("Hero_" + configID.ToString(), out go))
        {
            ModelRes modelres = SqliteMgr.Instance.GetTable<ModelRes>(ModelRes.tableName).Query(configID);
            string prefabName = modelres.resPath.Substring(modelres.resPath.LastIndexOf("/") + 1);
            go = PreLoadPool.Spawn(prefabName).gameObject;
            ActorFactory.Instance.InitUIComponent(go);
            playerModels.Add("Hero_" + configID.ToString(), go);
            // Parent, position, rotation and scale are applied only on first spawn; a cached hero
            // keeps them even if a later call passes a different parent or size.
            go.transform.SetParent(objParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = new Vector3(size, size, size);
        }

        // 改变枪指向的位置
        gunPoint = UnGfx.FindNode(go.transform, "hand_R").gameObject;
        // Guns cached before a hero switch follow the new hand, each reset to zero position and
        // rotation and unit scale.
        foreach (var key in gunModels.Keys)
        {
            gunModels[key].transform.SetParent(gunPoint.transform);
            gunModels[key].transform.localPosition = Vector3.zero;
            gunModels[key].transform.localEulerAngles = Vector3.zero;
            gunModels[key].transform.localScale = Vector3.one;
            RecursiveSetLayerVal(gunPoint.transform, LayerMask.NameToLayer("UI"));
        }

        // RecursiveSetLayerVal changes only descendants, so the hero's root object keeps its own
        // layer.
        RecursiveSetLayerVal(go.transform, LayerMask.NameToLayer("UI"));

        if (curPlayerModel != null)
        {
            // The old hero is only deactivated and stays cached, not despawned.
            curPlayerModel.SetActive(false);
        }
        curPlayerModel = go;
        // PlayUIAnimation uses the AnimComponent of whichever hero is current.
        curAnimComponent = curPlayerModel.GetComponent<AnimComponent>();
        curPlayerModel.SetActive(true);
    }

    public void ChangeGun(string modelName)
    {
        GameObject go = null;
        if (!gunModels.TryGetValue(modelName, out go))
        {
            string prefabName = modelName.Substring(modelName.LastIndexOf("/") + 1);
            go = PreLoadPool.Spawn(prefabName).gameObject;
            go.transform.SetParent(gunPoint.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            // The mesh child's rotation is zeroed here, not given the -90 tilt UIGun applies.
            go.GetComponentInChildren<MeshRenderer>().transform.localEulerAngles = new Vector3(0, 0, 0);
            go.transform.localScale = Vector3.one;
            RecursiveSetLayerVal(gunPoint.transform, LayerMask.NameToLayer("UI"));
            gunModels.Add(modelName, go);
        }

        if (curGunModel == go)
        {
            return;
        }

        if (curGunModel != null)
        {
            curGunModel.SetActive(false);
        }

        curGunModel = go;
        curGunModel.SetActive(true);
    }

    void RecursiveSetLayerVal(Transform node, int layer)
    {
        // A null node stops the recursion; otherwise every descendant at any depth gets the layer,
        // depth first.
        if (node == null)
        {
            return;
        }
        for (int i = 0; i < node.childCount; ++i)
        {
            Transform child = node.GetChild(i);
            if (child != null)
            {
                child.gameObject.layer = layer;
                RecursiveSetLayerVal(child, layer);
            }
        }
    }

    public void PlayUIAnimation(MonoBehaviour mb)
    {
        curMB = mb;
        // The "Salute" enumerator from the current hero's AnimComponent runs on mb, with
        // PlayMemuIdle passed in as its callback.
        mb.StartCoroutine(curAnimComponent.CanPlayAnimation("Salute", PlayMemuIdle));
    }

    void PlayMemuIdle()
    {
        curMB.StopCoroutine(curAnimComponent.CanPlayAnimation("Salute", PlayMemuIdle));
        // Switches the current hero to the "MenuIdle" animation.
        curAnimComponent.PlayAnimation("MenuIdle");
    }
}
