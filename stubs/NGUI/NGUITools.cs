// Stand-in for NGUI's NGUITools: AddChild, an instance of a prefab placed under a parent.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at the parent's origin, unrotated, scale one, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
