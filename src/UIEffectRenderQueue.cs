using UnityEngine;

[ExecuteInEditMode]
public class UIEffectRenderQueue : MonoBehaviour
{
    public UIPanel panel;

    /// <summary>
    /// Position relative to the UI in the queue.
    /// </summary>

    public int offset = 0;

    /// <summary>
    /// By default the renderers will be kept in sync every Update(). If you only need to update the renderer() values when the UI is done drawing, you should enable this option instead.
    /// </summary>

    public bool runOnlyOnce = false;

    UnityEngine.Material material;
    int renderQueue = 3000;

    void Awake()
    {
        Renderer myRenderer = this.gameObject.GetComponent<Renderer>();
        this.material = myRenderer.sharedMaterial;
        this.renderQueue = this.material.renderQueue;
        //先设置成2900
        this.material.renderQueue = 2900;
    }

    void Update()
    {


        if (panel == null)
        {
            return;
        }

        if (panel != null && material != null)
        {
            int targetRenderQueue = panel.startingRenderQueue + panel.drawCalls.Count + this.offset;
            // Apply it to the material
            material.renderQueue = targetRenderQueue;
        }

        if (this.runOnlyOnce && Application.isPlaying)
        {
            this.enabled = false;
        }
    }

    // 销毁时恢复原RenderQueue
    void OnDestroy()
    {
        if (this.material != null)
        {
            this.material.renderQueue = this.renderQueue;
        }
    }
}
