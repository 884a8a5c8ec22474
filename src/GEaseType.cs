/// <summary>
/// Easing curves: each maps t in 0..1 to a value between start and end.
/// </summary>
public static class GEaseType
{
    /// <summary>
    /// Accelerates over the first half and decelerates over the second; t 0.5 gives the midpoint.
    /// </summary>
    public static float easeInOutQuad(float start, float end, float t)
    {
        t *= 2f;
        end -= start;
        if (t < 1f)
        {
            return end * 0.5f * t * t + start;
        }
        t -= 1f;
        return -end * 0.5f * (t * (t - 2f) - 1f) + start;
    }
}
