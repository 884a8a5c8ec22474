/*
 * Skip button panel: clicking btn_skip runs the action from SetCallback, if one is set, and each
 * SetCallback replaces the previous action.
 */
using System;
using UnityEngine;

public class UISkip : UIBase
{
    private Action callback;

    private void Awake()
    {
        UIHelper.AddClickCallback(transform, "btn_skip", OnClickSkip);
    }

    private void OnClickSkip(GameObject go)
    {
        if(callback != null)
        {
            callback();
        }
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void SetCallback(Action action)
    {
        callback = action;
    }
}
