// Stand-in for iTween's path helper iTweenPath, as src/CurvePath.cs calls it: a Catmull-Rom
// curve through a list of points. PathGeneratorCP pads the list with one control point at each
// end (the first and last segments mirrored); PathGetPointByCP gives the point at t (0..1) along
// the curve through the original points.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class iTweenPath
{
    public static void PathGeneratorCP(ref List<Vector3> path)
    {
        int n = path.Count;
        Vector3 first = path[0] + (path[0] - path[1]);
        Vector3 last = path[n - 1] + (path[n - 1] - path[n - 2]);
        path.Insert(0, first);
        path.Add(last);
    }

    public static Vector3 PathGetPointByCP(ref List<Vector3> pts, float t)
    {
        int sections = pts.Count - 3;
        int current = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - current;
        Vector3 a = pts[current], b = pts[current + 1], c = pts[current + 2], d = pts[current + 3];
        Vector3 cubic = (d - a + (b - c) * 3f) * (u * u * u);
        Vector3 square = (a * 2f - b * 5f + c * 4f - d) * (u * u);
        return (cubic + square + (c - a) * u + b * 2f) * 0.5f;
    }
}
