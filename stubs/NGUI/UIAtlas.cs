// Stand-in for NGUI's UIAtlas: a texture holding many named sprites, each with its pixel size.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public Texture texture;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName)) return null;
        return spriteList.Find(s => s.name == spriteName);
    }
}

/// <summary>One sprite of an atlas: its name and pixel size.</summary>
[System.Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
