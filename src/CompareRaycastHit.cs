using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders ray hits nearest first.
/// </summary>
public class CompareRaycastHit : IComparer<RaycastHit>
{
    public int Compare(RaycastHit x, RaycastHit y)
    {
        return x.distance.CompareTo(y.distance);
    }
}
