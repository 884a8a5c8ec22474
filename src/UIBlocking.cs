/*
 * Reference-counted input blocker: Show increments a counter and Close decrements it, and the
 * overlay plus UIManager's input block stay on while the count is nonzero. Show and Close calls
 * made before OnReady hands over the prefab only change the count; OnReady then applies it.
 */
using UnityEngine;

[XLua.LuaCallCSharp]
public class UIBlocking
{
    private GameObject go;
    private int count;

    public UIBlocking()
    {
        Instance = this;
    }

    public static UIBlocking Instance
    {
        get;
        private set;
    }

    private void OnReady(UIBase ui)
    {
        go = ui.gameObject;
        go.SetActive(count != 0);
        if (count != 0)
        {
            UIManager.Instance.BlockInput(true);
        }
    }

    public void Init()
    {
        count = 0;
        UIManager.Instance.LoadUI("UI/Prefab/Blocking", OnReady);
    }

    public void Show()
    {
        ++count;
        if (go != null && !go.activeSelf)
        {
            go.SetActive(true);
            UIManager.Instance.BlockInput(true);
        }
    }

    public void Close()
    {
        --count;
        if (go != null && count == 0)
        {
            UIManager.Instance.BlockInput(false);
            go.SetActive(false);
        }
    }

    public void Dispose()
    {
        Instance = null;
        count = 0;
        go = null;
    }
}
