// Stand-in for NGUI's UIWidget: the base of labels, sprites and textures. Keeps size, depth, pivot,
// colour and alpha; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth = 0;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    /// <summary>Where the pivot sits in the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)pivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    /// <summary>The texture the widget draws with (its atlas's, or its own for UITexture).</summary>
    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }

    /// <summary>Sizes the widget to its picture's own pixel size, where it has one.</summary>
    public virtual void MakePixelPerfect()
    {
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}
