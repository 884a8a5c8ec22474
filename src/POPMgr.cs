/*
 * Opens popup windows by type. For the name-change popup it keeps a single static window
 * reference: the first request loads the prefab, and later requests only pass a new name to the
 * window already open.
 */
using UnityEngine;
using System;

public class POPMgr
{
    public enum POPTYPE
    {
        ChangeName, //更改名字窗口
    }

    #region 功能窗口
    private static UIChangeName uiChangeName;
    public static void POPWindow(POPTYPE type, params string[] args)
    {
        switch (type)
        {
            case POPTYPE.ChangeName://更改名字窗口
                // A null reference means no window is open. The close callback sets it back to
                // null, so the next request loads the prefab again. args[0] must be supplied on
                // both paths, or indexing throws.
                if(uiChangeName == null)
                {
                    Action<UIBase> loadUiChangeName = delegate(UIBase uiObj)
                    {
                        uiChangeName = uiObj as UIChangeName;
                        uiChangeName.SetName(args[0]);
                        uiChangeName.OnUIClosed = delegate(UIBase ui)
                        {
                            uiChangeName = null;
                        };
                    };
                    UIManager.Instance.LoadUI("UI/Prefab/ChangeName", loadUiChangeName);
                }
                else
                {
                    uiChangeName.SetName(args[0]);
                }
                break;
        }
    }
    #endregion
}
