// Stand-in for NGUI's UIGrid: lays its children out in fixed-size cells, row by row (Horizontal) or
// column by column (Vertical), maxPerLine to a line (0 = one line), in the chosen order. It lays
// out on Start and on the next Update after repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Leaves inactive children out of the layout (and of GetChildList).</summary>
    public bool hideInactive = false;

    bool mReposition;

    public bool repositionNow
    {
        set
        {
            if (!value) return;
            mReposition = true;
            enabled = true;
        }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }

    /// <summary>The children to lay out, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
        }
        if (sorting == Sorting.Alphabetic) Sort(children, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) Sort(children, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) Sort(children, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return children;
    }

    // A stable sort: children that compare equal keep their order.
    static void Sort(List<Transform> list, System.Comparison<Transform> compare)
    {
        List<Transform> copy = new List<Transform>(list);
        list.Sort((a, b) =>
        {
            int c = compare(a, b);
            return c != 0 ? c : copy.IndexOf(a).CompareTo(copy.IndexOf(b));
        });
    }

    public void Reposition()
    {
        mReposition = false;
        int line = 0, place = 0;
        foreach (Transform child in GetChildList())
        {
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * place, cellHeight * -line, z)
                : new Vector3(cellWidth * line, cellHeight * -place, z);
            if (maxPerLine > 0 && ++place >= maxPerLine)
            {
                place = 0;
                ++line;
            }
            else if (maxPerLine <= 0) ++place;
        }
    }
}
