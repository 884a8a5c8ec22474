/*
 * Static helpers for UI code that find a child transform by path, fetch components from it or from
 * a transform, attach click handlers through UIEventListener, and load textures through
 * AssetFileMgr with a callback. When a transform or child is missing, lookups log an error through
 * LuaInterface.Debugger and return null or do nothing, so callers must check results. SetTexture
 * and SetTextureReward build callbacks for LoadTexture that put the loaded texture on a UITexture
 * and then size it.
 */
using UnityEngine;
using System;
using LuaInterface;


public class UIHelper
{
    //-------------------------------------------------
    static public Transform Child(Transform trans, string childPath)
    {
        if (trans == null)
        {
            LuaInterface.Debugger.LogError("call Child , trans is null");
            return null;
        }
        // childPath is a slash-separated path relative to trans, and a miss returns null without
        // logging here, so the callers log it.
        return trans.FindChild(childPath);
    }
    //-------------------------------------------------
    static public Component SubComponentGet(Transform trans, string childPath, string typeName)
    {
        if (trans == null)
        {
            Debugger.LogError("SubComponentGet is null");
            return null;
        }

        // trans is already checked above, so Child's own null-trans error cannot fire from here.
        Transform childTrans = UIHelper.Child(trans, childPath);
        if (childTrans == null)
        {
            Debugger.LogError("call AddClickCallback, childTrans is null!");
            return null;
        }

        // The string overload returns the component as the base Component type, and callers must
        // cast it.
        return childTrans.gameObject.GetComponent(typeName);
    }
    //-------------------------------------------------
    static public T SubComponentGet<T>(Transform trans, string childPath) where T : Component
    {
        // com is never assigned, so each failure path returns null.
        T com = null;
        if (trans == null)
        {
            Debugger.LogError("SubComponentGet is null");
            return com;
        }

        Transform childTrans = UIHelper.Child(trans, childPath);
        if (childTrans == null)
        {
            Debugger.LogError("call AddClickCallback, childTrans is null!");
            return com;
        }

        return childTrans.gameObject.GetComponent<T>();
    }
    //-------------------------------------------------
    static public T ComponentGet<T>(Transform trans) where T : Component
    {
        T com = null;

        if (trans == null)
        {
            Debugger.LogError("SubComponentGet is null");
            return com;
        }

        // No child lookup happens here, because the component is read from trans itself.
        return trans.gameObject.GetComponent<T>();
    }
    //-------------------------------------------------
    static public void AddClickCallback(Transform trans, string childPath, UIEventListener.VoidDelegate callback)
    {
        if (trans == null)
        {
            LuaInterface.Debugger.LogError("trans is null");
            return;
        }
        Transform childTrans = Child(trans, childPath);
        if (childTrans == null)
        {
            LuaInterface.Debugger.LogError("call AddClickCallback, childTrans is null!");
            return;
        }
        // Plain assignment replaces any click handler set earlier, so each object keeps one
        // callback.
        UIEventListener.Get(childTrans.gameObject).onClick = callback;
    }
    //-------------------------------------------------
    static public void AddClickCallbackSelf(Transform trans, UIEventListener.VoidDelegate callback)
    {
        if (trans == null)
        {
            LuaInterface.Debugger.LogError("AddClickCallbackSelf, trans is null");
            return;
        }
        UIEventListener.Get(trans.gameObject).onClick = callback;
    }
    //-------------------------------------------------
    static public void LoadTexture(string name, System.Action<Texture> OnLoad)
    {
        // A null or empty name calls OnLoad(null) at once, so every callback must accept a null
        // texture.
        if (string.IsNullOrEmpty(name))
        {
            OnLoad(null);
            return;
        }
        System.Action<AssetFile> action = (file) =>
        {
            // The full path opens the asset file, but only the part after the last slash names the
            // texture inside it; "ui/icons/sword" loads "sword", and a name with no slash stays
            // whole because LastIndexOf returns -1 and the Substring starts at 0.
            name = name.Substring(name.LastIndexOf('/') + 1);
            Texture txt = file.Load<Texture>(name);
            OnLoad(txt);
        };
        AssetFileMgr.Instance.Open(name, action);
    }
    //-------------------------------------------------
    static public void SetTexture(UITexture retTeture, string txtName, bool isPixel = false)
    {
        // The texture is assigned even when it is null, which clears the widget.
        System.Action<Texture> action = (txt) =>
        {
            retTeture.mainTexture = txt;
            if (isPixel)
            {
                // Pixel-perfect sizing runs only when isPixel is true; otherwise the widget keeps
                // its current dimensions.
                retTeture.MakePixelPerfect();
            }
        };
        LoadTexture(txtName, action);
    }
    //-------------------------------------------------
    static public void SetTextureReward(UITexture retTeture, string txtName)
    {
        System.Action<Texture> action = (txt) =>
        {
            retTeture.mainTexture = txt;
            // A null texture leaves the widget cleared and skips the resizing below.
            if (retTeture.mainTexture == null)
            {
                return;
            }
            // Width is clamped to 62..180 and height to 62..100; a 300 by 40 texture gives 180 by
            // 62, while 100 by 80 stays as it is.
            int width = retTeture.mainTexture.width <= 180 ? retTeture.mainTexture.width : 180;
            int height = retTeture.mainTexture.height <= 100 ? retTeture.mainTexture.height : 100;
            width = width >= 62 ? width : 62;
            height = height >= 62 ? height : 62;
            retTeture.SetDimensions(width, height);
        };
        LoadTexture(txtName, action);
    }
}
