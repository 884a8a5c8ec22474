// Stand-in for NGUI's UIPanel: groups the widgets below it, with a depth, an alpha and the render
// queue its draw calls start at. Show/Hide are this project's own additions to the panel (they
// make it fully visible, active with alpha 1, or invisible, alpha 0).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth = 0;
    public int startingRenderQueue = 3000;

    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public void Show() { gameObject.SetActive(true); alpha = 1f; }

    public void Hide() { alpha = 0f; }

    /// <summary>
    /// The batches NGUI would draw this panel in: the panel's own enabled widgets (not those of a
    /// nested panel) in depth order, one draw call for each run sharing a texture.
    /// </summary>
    public List<UIDrawCall> drawCalls
    {
        get
        {
            List<UIWidget> widgets = new List<UIWidget>();
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
                if (w.enabled && w.GetComponentInParent<UIPanel>() == this) widgets.Add(w);
            widgets.Sort((a, b) => a.depth.CompareTo(b.depth));

            List<UIDrawCall> calls = new List<UIDrawCall>();
            foreach (UIWidget w in widgets)
            {
                Texture tex = w.mainTexture;
                if (calls.Count > 0 && calls[calls.Count - 1].mainTexture == tex) continue;
                UIDrawCall dc = new UIDrawCall();
                dc.mainTexture = tex;
                dc.renderQueue = startingRenderQueue + calls.Count;
                calls.Add(dc);
            }
            return calls;
        }
    }
}

/// <summary>Stand-in for NGUI's UIDrawCall: one batch of a panel, its texture and render queue.</summary>
public class UIDrawCall
{
    public Texture mainTexture;
    public int renderQueue;
}
