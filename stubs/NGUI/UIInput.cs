// Stand-in for NGUI's UIInput: a text field. It is selected by pressing it (UICamera sends
// OnSelect); its label shows the value, or the label's own starting text while empty.
//
//   UIInput.Type(string text)   types text into the selected input, as a keyboard would: each
//                               character is appended, '\b' erases one, '\n' submits (runs onSubmit).
//
// (the player program's `type` line and the tests call it).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>The input whose onSubmit is running.</summary>
    public static UIInput current;
    /// <summary>The input that has the keyboard, if any.</summary>
    public static UIInput selection;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText;

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            UpdateLabel();
        }
    }

    void Awake()
    {
        if (label != null && mDefaultText == null) mDefaultText = label.text;
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }

    void OnDisable()
    {
        if (selection == this) selection = null;
    }

    public void Submit()
    {
        UIInput previous = current;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = previous; }
    }

    void UpdateLabel()
    {
        if (label == null) return;
        if (mDefaultText == null) mDefaultText = label.text;
        label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }

    /// <summary>Types text into the selected input. False when no input is selected.</summary>
    public static bool Type(string text)
    {
        UIInput input = selection;
        if (input == null || !input.enabled || !input.gameObject.activeInHierarchy) return false;
        foreach (char ch in text)
        {
            if (ch == '\n') input.Submit();
            else if (ch == '\b') { if (input.mValue.Length > 0) input.value = input.mValue.Substring(0, input.mValue.Length - 1); }
            else input.value = input.mValue + ch;
        }
        return true;
    }
}
