// Stand-in for NGUI's UIRoot: the top object of a UI hierarchy; every enabled root is in UIRoot.list.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    void OnEnable()
    {
        list.RemoveAll(r => r == null);
        list.Add(this);
    }

    void OnDisable() { list.Remove(this); }
}
