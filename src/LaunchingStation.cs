using UnityEngine;

/// <summary>
/// Launches a GameObject along a path: a straight line, a parabola under gravity, or a curve
/// through a middle point (CurvePath). The line and parabola are this component, added to the
/// object once and reused; it moves the object every frame and turns it along its velocity. With
/// hasEnd the flight stops where it reaches the target's height on the way down (or the start
/// height when launched by direction); a line flies until stopped.
/// </summary>
public class LaunchingStation : MonoBehaviour, ILaunching
{
    private const float Gravity = 9.81f;

    private Vector3 velocity;
    private float gravity;
    private bool hasEnd;
    private float endHeight;
    private bool isLaunching;

    public static void LineLaunch(GameObject go, float speed, Vector3 dir)
    {
        Launch(go, dir.normalized * speed, 0f, false, 0f);
    }

    /// <summary>
    /// Aims the shortest arc that lands on targetPos at this speed; when the target is out of
    /// reach, the 45 degree arc toward it.
    /// </summary>
    public static void ParabolaLaunchByTarget(GameObject go, Vector3 targetPos, float speed, float gravity, bool hasEnd)
    {
        Vector3 start = go.transform.position;
        Vector3 flat = targetPos - start;
        flat.y = 0f;
        float distance = flat.magnitude;
        float height = targetPos.y - start.y;
        Vector3 dir = distance > 0f ? flat / distance : Vector3.forward;

        float v2 = speed * speed;
        float root = v2 * v2 - gravity * (gravity * distance * distance + 2f * height * v2);
        float angle = root >= 0f && distance > 0f
            ? Mathf.Atan((v2 - Mathf.Sqrt(root)) / (gravity * distance))
            : Mathf.PI / 4f;

        Vector3 velocity = dir * Mathf.Cos(angle) * speed + Vector3.up * Mathf.Sin(angle) * speed;
        Launch(go, velocity, gravity, hasEnd, targetPos.y);
    }

    public static void ParabolaLaunchByDirection(GameObject go, Vector3 dir, float speed, bool hasEnd)
    {
        Launch(go, dir.normalized * speed, Gravity, hasEnd, go.transform.position.y);
    }

    public static void CurveLaunchByMiddle(GameObject go, Vector3 targetPos, Vector3 middle, float speed, bool hasEnd)
    {
        CurvePath.CurveLaunchByMiddle(go, targetPos, middle, speed, hasEnd);
    }

    private static void Launch(GameObject go, Vector3 velocity, float gravity, bool hasEnd, float endHeight)
    {
        CurvePath.Stop(go);
        LaunchingStation station = go.GetComponent<LaunchingStation>();
        if (station == null)
        {
            station = go.AddComponent<LaunchingStation>();
        }
        station.velocity = velocity;
        station.gravity = gravity;
        station.hasEnd = hasEnd;
        station.endHeight = endHeight;
        station.isLaunching = true;
        station.enabled = true;
    }

    public bool IsLaunching()
    {
        return isLaunching;
    }

    public void Stop()
    {
        isLaunching = false;
        enabled = false;
    }

    void Update()
    {
        if (!isLaunching)
            return;

        float dt = Time.deltaTime;
        velocity += Vector3.down * gravity * dt;
        Vector3 position = transform.position + velocity * dt;
        if (hasEnd && velocity.y < 0f && position.y <= endHeight)
        {
            position.y = endHeight;
            Stop();
        }

        if (velocity != Vector3.zero)
        {
            transform.forward = velocity;
        }
        transform.position = position;
    }
}
