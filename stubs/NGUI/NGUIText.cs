// Stand-in for NGUI's NGUIText: the settings of the label being measured (filled by
// UILabel.UpdateNGUIText) and the [RRGGBB] colour-tag codec.
using UnityEngine;

public static class NGUIText
{
    public static int rectWidth;
    public static int finalSize;
    public static float finalSpacingX;
    public static FontStyle fontStyle = FontStyle.Normal;

    /// <summary>
    /// Makes the font ready to measure the text. A headless font has no glyph texture to fill, so
    /// there is nothing to load.
    /// </summary>
    public static void Prepare(string text)
    {
    }

    /// <summary>The colour as six upper-case hex digits, RRGGBB.</summary>
    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return ((r << 16) | (g << 8) | b).ToString("X6");
    }

    /// <summary>Reads six hex digits RRGGBB at offset; a character that is not a hex digit counts as F.</summary>
    public static Color ParseColor(string text, int offset)
    {
        float r = (HexDigit(text[offset]) * 16 + HexDigit(text[offset + 1])) / 255f;
        float g = (HexDigit(text[offset + 2]) * 16 + HexDigit(text[offset + 3])) / 255f;
        float b = (HexDigit(text[offset + 4]) * 16 + HexDigit(text[offset + 5])) / 255f;
        return new Color(r, g, b, 1f);
    }

    static int HexDigit(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return 15;
    }
}
