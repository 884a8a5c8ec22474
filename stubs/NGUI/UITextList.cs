// Stand-in for NGUI's UITextList: a text log shown in a label, one paragraph a line, oldest dropped
// past paragraphHistory.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;

    readonly List<string> mParagraphs = new List<string>();

    public void Add(string text)
    {
        mParagraphs.Add(text);
        if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveRange(0, mParagraphs.Count - paragraphHistory);
        Rebuild();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        Rebuild();
    }

    void Rebuild()
    {
        if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
    }
}
