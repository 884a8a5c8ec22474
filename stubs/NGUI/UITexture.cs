// Stand-in for NGUI's UITexture: a widget showing one whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
    Texture mTexture;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}
