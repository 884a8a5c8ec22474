using System;
using UnityEngine;

/// <summary>
/// A screen (window) that UIManager loads. UIManager gives each window a band of panel depths in
/// opening order, except a window that keeps its own depths (beKeepDepth). Closing a window
/// tells UIManager through OnUIClosed, hides it and destroys it after a delay; Quit destroys it at
/// once without telling.
/// </summary>
public class UIBase : MonoBehaviour
{
    public bool beKeepDepth = false;

    public Action<UIBase> OnUIClosed;

    bool closed = false;

    /// <summary>
    /// Called once after the window is made: it goes under the UI root, where NGUI draws it, named
    /// as its prefab, so "Client/UI Root/&lt;name&gt;" paths and CloseUI(name) find it.
    /// </summary>
    public void Init()
    {
        name = name.Replace("(Clone)", "");
        if (GetComponent<UIRoot>() == null && UIRoot.list.Count > 0)
        {
            UnGfx.Attach(UIRoot.list[0].transform, transform);
        }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void LateUpdate()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Moves the window's panels to start at depth, keeping their order and the gaps between
    /// them, and returns the highest depth given (depth itself when the window has no panel).
    /// </summary>
    public int SetDepth(int depth)
    {
        UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
        if (panels.Length == 0)
        {
            return depth;
        }
        int lowest = int.MaxValue;
        for (int i = 0; i < panels.Length; i++)
        {
            lowest = Mathf.Min(lowest, panels[i].depth);
        }
        int highest = depth;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].depth = depth + panels[i].depth - lowest;
            highest = Mathf.Max(highest, panels[i].depth);
        }
        return highest;
    }

    /// <summary>
    /// Closes the window once; it is destroyed time seconds later (at once for 0).
    /// </summary>
    public void Close(float time = 20f)
    {
        if (closed)
        {
            return;
        }
        closed = true;
        if (OnUIClosed != null)
        {
            OnUIClosed(this);
        }
        gameObject.SetActive(false);
        DestroyAsset asset = GetComponent<DestroyAsset>();
        if (asset != null)
        {
            asset.Destroy(time);
        }
        else
        {
            Destroy(gameObject, time);
        }
    }

    public void Quit()
    {
        closed = true;
        Destroy(gameObject);
    }
}
