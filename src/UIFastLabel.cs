/*
 * Log view that shows a window of wrapped lines in one label. Raw strings are pushed into
 * FastLabelData.textList. Each Update, CaclCache word-wraps them to the label width into textCache
 * and empties textList. The label text is rebuilt from the maxLineCount lines starting at
 * currentIdx whenever that index or the cache size changes. Dragging the pressed panel scrolls one
 * line per font-size step of vertical movement. LabelData must be set through SetTextData before
 * Start or Update run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LuaInterface;

[System.Serializable]
public class FastLabelData
{
    public  List<string> textCache;
    public List<string> textList;
    public int maxLines = 1000;

    public FastLabelData(int maxCount)
    {
        maxLines = maxCount;
        textList = new List<string>(maxCount);
        textCache = new List<string>(maxCount);
    }

    public void PushText(string str)
    {
        textList.Add(str);
        // Trims from the front to keep the newest half: with maxLines 1000, 1001 entries loses 501
        // and leaves 500.
        if (textList.Count > maxLines)
        {
            textList.RemoveRange(0, textList.Count - maxLines / 2);
        }
    }
}

public class UIFastLabel : MonoBehaviour
{
    public UIPanel panel;
    public UILabel label;
    public UITable talbeNode;
    [HideInInspector]
    public FastLabelData LabelData;

    public int maxLineCount = 8;

    /// <summary>
    /// Shared by WrapText and GetDisplayString; each empties it before returning.
    /// </summary>
    StringBuilder _builder = new StringBuilder(2048);
    /// <summary>
    /// Index into textCache of the first visible line, kept between 0 and textCache.Count -
    /// maxLineCount by scrolling.
    /// </summary>
    int currentIdx = 0;
    bool isPress = false;
    /// <summary>
    /// curSize is the drag distance already turned into scroll steps, in multiples of
    /// NGUIText.finalSize; offestY is the mouse y at press.
    /// </summary>
    int curSize = 0;
    float offestY = 0;
    /// <summary>
    /// Index and cache size as last rendered; Update rebuilds the label only when either differs.
    /// </summary>
    int _lastIndex = 0;
    int _lastMax = 0;

    public void ClearLog()
    {
        currentIdx = 0;
        LabelData.textList.Clear();
        LabelData.textCache.Clear();
        label.text = null;
    }

    public void ShowText(bool bshow)
    {
        // The at-bottom test uses the count from before CaclCache adds lines, so a view that was
        // following the newest lines keeps following them. With 20 cached, 8 visible and index 12
        // the view is at the bottom, and after 3 more lines the index becomes 15.
        bshow = bshow || currentIdx == (LabelData.textCache.Count - maxLineCount) ||
                 LabelData.textCache.Count < maxLineCount;
        CaclCache();
        if (bshow && LabelData.textCache.Count > 0)
        {
            currentIdx = LabelData.textCache.Count <= maxLineCount ?
                0 : LabelData.textCache.Count - maxLineCount;
        }
    }

    public void SetTextData(FastLabelData texthander)
    {
        LabelData = texthander;
    }

    public void PushText(string str)
    {
        LabelData.PushText(str);
    }
     
    void Start()
    {
        ShowText(true);
    }

    string GetDisplayString()
    {
        int count = LabelData.textCache.Count;
        int end = Mathf.Min(maxLineCount + currentIdx, count);
        for (int i = currentIdx; i < end; ++i)
        {
            _builder.Append(LabelData.textCache[i]);
            if (i != end - 1)
                _builder.Append("\n");
        }
        var str = _builder.ToString();
        _builder.Clear();
        return str;
    }

    void ScrollBar(bool bUp)
    {
        if (LabelData == null || LabelData.textCache.Count == 0 || LabelData.textCache.Count <= maxLineCount)
            return;
        // bUp moves the window toward newer lines, up to Count - maxLineCount; the other direction
        // stops at 0.
        if (bUp && currentIdx < LabelData.textCache.Count - maxLineCount)
        {
            ++currentIdx;
            label.text = GetDisplayString();
            talbeNode.Reposition(); 
        }
        if (!bUp && currentIdx > 0)
        {
            --currentIdx;
            label.text = GetDisplayString();
            talbeNode.Reposition(); 
        }
    }

    public void OnPressPanel()
    {
        offestY = Input.mousePosition.y;
        curSize = 0;
        isPress = true;
    }

    public void OnReleasePanel()
    {
        isPress = false;
    }

    void WrapText( string text)
    {
        // Width is measured against NGUIText's shared static state, which UpdateNGUIText fills
        // from this label; Prepare is given this text before any glyphs are queried.
        label.UpdateNGUIText(); 
        bool hasColor = false;
        string color = string.Empty;

        int textLength = text.Length;
        float maxWidth = NGUIText.rectWidth;

        float remainingWidth = maxWidth;

        int lineStart = 0;
        int previousChar = 0;
        int nextChar = 0;

        bool start = true;
        bool encoding = label.supportEncoding;
        float spacingX = NGUIText.finalSpacingX;
        
        NGUIText.Prepare(text);

        // lineStart marks the first char not yet copied to the builder. Tag chars are skipped only
        // for width, so color tags stay in the copied text. When a line ends while a color is
        // open, it is closed with [-] and reopened at the start of the next line.
        for (; nextChar < textLength; ++nextChar)
        {
            char ch = text[nextChar];

            if (ch == '\n')
            {
                // Reset the width
                remainingWidth = maxWidth;
                if (lineStart < nextChar) _builder.Append(text, lineStart, nextChar - lineStart);
                if (hasColor)
                    _builder.Append("[-]");

                LabelData.textCache.Add(_builder.ToString()); _builder.Clear();
                if(hasColor)
                    _builder.Append(color);

                // Reset the position
                start = true;
                lineStart = nextChar + 1;
                previousChar = 0;
                continue;
            }

            // Make sure this character can stay on this line
            if (ch == ' ' && previousChar != 32 && lineStart < nextChar)
            {
                _builder.Append(text, lineStart, nextChar - lineStart + 1);
                start = false;
                lineStart = nextChar + 1;
                previousChar = ch;
            }

            // Parse the encoded symbolss
            if (encoding && ch == '[' && (nextChar + 2) < textLength)
            {
                // [-] closes a color. A bracket with ] seven chars later counts as [RRGGBB] only
                // if the six chars parse and re-encode to the same uppercase hex. Neither tag adds
                // width.
                if (text[nextChar + 1] == '-' && text[nextChar + 2] == ']')
                {
                    nextChar += 2;  
                    hasColor = false;
                    continue;
                }
                else if ((nextChar + 7) < textLength && text[nextChar + 7] == ']') { 
                    string teststr = NGUIText.EncodeColor(NGUIText.ParseColor(text, nextChar+1)); 

                    if (teststr == text.Substring(nextChar + 1, 6).ToUpper())
                    {
                        nextChar += 7; 
                        hasColor = true;
                        color = string.Format("[{0}]", teststr);
                        continue;
                    }  
                }
            }

            float cw = spacingX;
            CharacterInfo glyph;
            if (label.trueTypeFont.GetCharacterInfo(ch, out glyph, NGUIText.finalSize, NGUIText.fontStyle))
            {
                cw += glyph.advance;
            }

            remainingWidth -= cw;

            if (remainingWidth <= 0f)
            {
                // With no whole word yet on the line, the word is cut at the current char, which
                // starts the next line; if that char is a space, it is dropped instead.
                if (start)
                {
                    _builder.Append(text, lineStart, Mathf.Max(0, nextChar - lineStart));
                    if (hasColor)
                        _builder.Append("[-]");
                    LabelData.textCache.Add(_builder.ToString()); _builder.Clear();
                    if (hasColor)
                        _builder.Append(color);


                    start = true;

                    if (ch == ' ')
                    {
                        lineStart = nextChar + 1;
                        remainingWidth = maxWidth;
                    }
                    else
                    {
                        lineStart = nextChar;
                        remainingWidth = maxWidth - cw;
                    }
                    previousChar = 0;
                }
                else
                {
                    // Otherwise the pending word is not committed. Leading spaces are skipped,
                    // nextChar is rewound so the loop measures that word again on a fresh line,
                    // and a trailing space is trimmed before the closing [-].
                    for (; lineStart < textLength && text[lineStart] == ' '; ++lineStart) ;
                    start = true;
                    remainingWidth = maxWidth;
                    nextChar = lineStart - 1;
                    previousChar = 0;
                    if (hasColor)
                    {
                        if (_builder[_builder.Length - 1] == ' ')
                        {
                            _builder.Length -= 1;
                        }
                        _builder.Append("[-]");
                    }

                    LabelData.textCache.Add(_builder.ToString()); _builder.Length = 0;
                    if (hasColor)
                        _builder.Append(color);
                }
            }
            else
            {
                previousChar = ch;
            }
        }

        // Flushes the tail when chars remain uncopied or the builder holds more than a reopened
        // color prefix.
        if (lineStart < nextChar || _builder.Length > (hasColor ? color.Length : 0)) 
        {
            _builder.Append(text, lineStart, nextChar - lineStart);
            LabelData.textCache.Add(_builder.ToString());
        }
        _builder.Clear();
    }

    void CaclCache()
    {
        // Returns when there is no data or no new string; otherwise every pending string is
        // wrapped and textList is emptied.
        if (LabelData == null || LabelData.textList.Count == 0)
            return;

        List<string> list = LabelData.textList;
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            this.WrapText(list[i]);
        }

        // Keeps the newest maxLines/2 lines and shifts the index back by the removed count,
        // clamped at 0. With maxLines 1000, 1003 lines and index 300, 503 lines are removed and
        // the index becomes 0.
        if (LabelData.textCache.Count >= LabelData.maxLines)
        {
            int removeCount = LabelData.textCache.Count - LabelData.maxLines / 2;
            LabelData.textCache.RemoveRange(0, removeCount);
            if(currentIdx < LabelData.maxLines - maxLineCount)
                currentIdx -= removeCount;
            if (currentIdx <= 0)
                currentIdx = 0;
        }
        list.Clear();
    }

    void Update()
    {
        CaclCache();
        // With finalSize 20, holding the mouse 45 px above the press point scrolls once when it
        // passes 20 and again past 40 on a later frame. At most one step per direction is taken
        // per frame.
        if (Input.GetMouseButton(0) && isPress)
        {
            float moveY = Input.mousePosition.y - offestY;
            if (moveY > curSize + NGUIText.finalSize)
            {
                curSize += NGUIText.finalSize;
                ScrollBar(true); 
            }
            if (moveY < curSize - NGUIText.finalSize)
            {
                curSize -= NGUIText.finalSize;
                ScrollBar(false);
            } 
        }
        else if(currentIdx != _lastIndex || LabelData.textCache.Count != _lastMax)
        {
            label.text = GetDisplayString();
            _lastMax = LabelData.textCache.Count;
            _lastIndex = currentIdx;
        }

    }
}
