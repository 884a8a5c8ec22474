/*
 * Scrolls the renderer's main texture offset over time at per-axis speeds in units per second.
 */
using UnityEngine;

public  class ScrollsUV : MonoBehaviour
{

    public float m_SpeedU = 0.1f; 
    public float m_SpeedV = -0.1f;

    private float newOffsetU;
    private float newOffsetV;
    private Renderer render;

    void Awake()
    {
        render = GetComponent<Renderer>();
        
    }

    void LateUpdate()
    {
        newOffsetU += Time.deltaTime * m_SpeedU;
        newOffsetV += Time.deltaTime * m_SpeedV; 
        // Offsets keep growing while the renderer is disabled, so scrolling picks up where it
        // would have been.
        if (render.enabled)
        {
            render.material.mainTextureOffset = new Vector2(newOffsetU, newOffsetV);
        }
    }


}
