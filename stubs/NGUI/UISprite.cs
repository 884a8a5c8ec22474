// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas, possibly filled in
// part (fillAmount).
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public override Texture mainTexture
    {
        get { return atlas != null ? atlas.texture : null; }
        set { }
    }

    public override void MakePixelPerfect()
    {
        UISpriteData sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}
