using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The effect prefabs a mission has loaded, by resource path, so each is read once per mission
/// (Mission's Start calls Init, its OnDestroy Clear).
/// </summary>
public class ExplosionCache
{
    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public void Init()
    {
        prefabs.Clear();
    }

    public void Clear()
    {
        prefabs.Clear();
    }

    /// <summary>
    /// The prefab at the path, or null when there is none.
    /// </summary>
    public GameObject Get(string path)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(path, out prefab))
        {
            prefab = Resources.Load(path) as GameObject;
            prefabs[path] = prefab;
        }
        return prefab;
    }
}
