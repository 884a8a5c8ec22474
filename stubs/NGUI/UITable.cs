// Stand-in for NGUI's UITable: lays its children out top-down in rows of `columns` (0 = one
// column), each cell as large as its child's widget plus padding; a column is as wide as its widest
// cell and a row as tall as its tallest. Lays out on Start and when Reposition is called.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public enum Sorting { None, Alphabetic }

    public int columns = 0;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
        }
        if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int perRow = columns > 0 ? columns : 1;
        int rows = (children.Count + perRow - 1) / perRow;
        float[] colWidth = new float[perRow];
        float[] rowHeight = new float[rows];
        UIWidget[] widgets = new UIWidget[children.Count];
        for (int i = 0; i < children.Count; ++i)
        {
            UIWidget w = children[i].GetComponent<UIWidget>();
            if (w == null) w = children[i].GetComponentInChildren<UIWidget>();
            widgets[i] = w;
            if (w == null) continue;
            colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], w.width);
            rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], w.height);
        }

        float y = 0f;
        for (int row = 0; row < rows; ++row)
        {
            float x = 0f;
            for (int col = 0; col < perRow && row * perRow + col < children.Count; ++col)
            {
                int i = row * perRow + col;
                Transform child = children[i];
                // Put the widget's top-left corner at the cell's top-left corner, inside the padding.
                Vector2 pivot = widgets[i] != null ? widgets[i].pivotOffset : new Vector2(0f, 1f);
                float w = widgets[i] != null ? widgets[i].width : 0f;
                float h = widgets[i] != null ? widgets[i].height : 0f;
                child.localPosition = new Vector3(x + padding.x + w * pivot.x, 0f - (y + padding.y) - h * (1f - pivot.y), child.localPosition.z);
                x += colWidth[col] + padding.x * 2f;
            }
            y += rowHeight[row] + padding.y * 2f;
        }
    }
}
