using UnityEngine;

/// <summary>
/// The convoy's progress on the battle screen: how far the escorted vehicle has come along its
/// path, from one stop to the next.
/// </summary>
public class UIPrompt : MonoBehaviour
{
    public UISlider progress;

    Vector3[] points = new Vector3[0];
    float length;

    /// <summary>
    /// The path runs through path[from] .. path[to].
    /// </summary>
    public void InitPath(Vector3[] path, int from, int to)
    {
        from = Mathf.Clamp(from, 0, path.Length - 1);
        to = Mathf.Clamp(to, from, path.Length - 1);
        points = new Vector3[to - from + 1];
        System.Array.Copy(path, from, points, 0, points.Length);
        length = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            length += Vector3.Distance(points[i - 1], points[i]);
        }
    }

    /// <summary>
    /// Shows the share of the path behind the vehicle, measured at its nearest point on the path.
    /// </summary>
    public void RefreshUI(Component vehicle)
    {
        if (progress == null || length <= 0f)
        {
            return;
        }
        Vector3 pos = vehicle.transform.position;
        float best = float.MaxValue;
        float travelled = 0f;
        float before = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            Vector3 seg = points[i] - points[i - 1];
            float segLength = seg.magnitude;
            float along = segLength > 0f ? Mathf.Clamp(Vector3.Dot(pos - points[i - 1], seg) / segLength, 0f, segLength) : 0f;
            float dist = Vector3.Distance(pos, points[i - 1] + seg.normalized * along);
            if (dist < best)
            {
                best = dist;
                travelled = before + along;
            }
            before += segLength;
        }
        progress.value = travelled / length;
    }
}
