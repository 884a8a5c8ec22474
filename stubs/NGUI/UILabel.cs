// Stand-in for NGUI's UILabel: a text widget. Keeps its text, font and size; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public Font trueTypeFont;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public int spacingX = 0;
    /// <summary>Whether [RRGGBB] / [-] colour tags in the text are read as tags.</summary>
    public bool supportEncoding = true;

    /// <summary>Loads this label's settings into NGUIText, for code that measures text itself.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.rectWidth = width;
        NGUIText.finalSize = fontSize;
        NGUIText.finalSpacingX = spacingX;
        NGUIText.fontStyle = fontStyle;
    }
}
