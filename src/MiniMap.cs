/*
 * Clears the minimap texture in Awake and fills it in Start from "Texture/MiniMap", loaded through
 * UnGfx.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {

    UITexture minimap;
    UISprite sprDirect;
    Transform player;

    void Awake () {

        this.minimap = this.GetComponent<UITexture>();
        this.minimap.mainTexture = null;
    }

    void Start ()  
    {
        this.minimap.mainTexture = UnGfx.Load<Texture>("Texture/MiniMap");
    }

    void Update ()
    {
    }
}
