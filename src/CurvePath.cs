/*
 * Flies a GameObject along a smoothed curve from its current position to a target, advanced frame
 * by frame in Update. Each static launch method adds or reuses a CurvePath on the object and picks
 * a middle point: given by the caller, random, or computed. It smooths begin, middle and end with
 * iTweenPath.PathGeneratorCP and stores the path and timing in gov. Update then samples that path,
 * and clearing gov.go through Stop or OnDisable ends the flight.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CurvePath : MonoBehaviour,ILaunching
{
    /// <summary>
    /// Per-flight state: control points, elapsed and total seconds, speed, the last sampled
    /// position used for facing, and whether the flight stops at the target.
    /// </summary>
    public class Gov
    {
        public GameObject go;
        public Vector3 lastPos;
        public List<Vector3 > paths;
        public float last_t;
        public float all_t;
        public bool hasEnd;
        public float speed;
    }

    #region 抛物线辅助

    Gov gov = new Gov();

    bool isLaunching = true;

    /// <summary>
    /// Update runs only while gov.go is set, so clearing it halts motion; disabling fires
    /// OnDisable, which runs Stop once more with the same effect.
    /// </summary>
    public void Stop()
    {
        this.enabled = false;
        isLaunching = false;
        gov.go = null;
    }

    void OnDisable()
    {
        this.Stop();
    }
    public bool IsLaunching()
    {
        return isLaunching;
    }

    public static void Stop(GameObject go)
    {
        CurvePath cp = go.GetComponent<CurvePath>();
        if (cp != null)
        {
            cp.enabled = false;
            cp.isLaunching = false;
            cp.gov.go = null;
        }
    }
    /// <summary>
    /// Total time is the begin-middle-end polyline length over speed: begin (0,0,0), middle (3,4,0)
    /// and end (6,0,0) give 5 + 5 = 10 units, so speed 5 gives all_t 2 seconds.
    /// </summary>
    public static void CurveLaunchByMiddle(GameObject go, Vector3 targetPos, Vector3 middle, float speed, bool hasEnd = true)
    {
        CurvePath cp = go.Must<CurvePath>();
        cp.enabled = true;

        cp.isLaunching = true;
        cp.gov.go = go;
        Vector3 begin = go.transform.position;
        Vector3 end = targetPos;
        float all_t = (Vector3.Distance(begin, middle) + Vector3.Distance(end, middle)) / speed;
        List<Vector3> paths = new List<Vector3>();
        paths.Add(begin);
        paths.Add(middle);
        paths.Add(end);
        // paths is passed by ref, and gov.paths keeps whatever the list holds afterwards; Update
        // samples that list.
        iTweenPath.PathGeneratorCP(ref paths);
        cp.gov.go = go;
        cp.gov.speed = speed;
        cp.gov.hasEnd = hasEnd;
        cp.gov.paths = paths;
        cp.gov.all_t = all_t;
        cp.gov.last_t = 0;
        cp.gov.lastPos = begin;
    }
    public static void CurveLaunchRandom(GameObject go, Vector3 targetPos, float speed, bool hasEnd = true)
    {
        CurvePath cp = go.Must<CurvePath>();
        cp.enabled = true;
        cp.isLaunching = true;
        cp.gov.go = go;
        Vector3 begin = go.transform.position;
        Vector3 end = targetPos;
        // Midpoint of begin and end, shifted by up to one unit on each axis.
        Vector3 middle = begin - (begin - end) / 2 + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        float all_t = (Vector3.Distance(begin, middle) + Vector3.Distance(end, middle)) / speed;
        List<Vector3> paths = new List<Vector3>();
        paths.Add(begin);
        paths.Add(middle);
        paths.Add(end);
        iTweenPath.PathGeneratorCP(ref paths);
        cp.gov.go = go;
        cp.gov.speed = speed;
        cp.gov.hasEnd = hasEnd;
        cp.gov.paths = paths;
        cp.gov.all_t = all_t;
        cp.gov.last_t = 0;
        cp.gov.lastPos = begin;
    }

    public static void CurveLaunchByBezier(GameObject go, Vector3 targetPos, float speed, bool hasEnd = true)
    {
        CurvePath cp = go.Must<CurvePath>();
        cp.enabled = true;

        cp.isLaunching = true;
        cp.gov.go = go;
        Vector3 begin = go.transform.position;
        Vector3 end = targetPos;
        Vector3 middle = caculateImpactPoint(begin, end);
        float all_t = (Vector3.Distance(begin, middle) + Vector3.Distance(end, middle)) / speed;
        List<Vector3> paths = new List<Vector3>();
        paths.Add(begin);
        paths.Add(middle);
        paths.Add(end);
        iTweenPath.PathGeneratorCP(ref paths);
        cp.gov.go = go;
        cp.gov.speed = speed;
        cp.gov.hasEnd = hasEnd;
        cp.gov.paths = paths;
        cp.gov.all_t = all_t;
        cp.gov.last_t = 0;
        cp.gov.lastPos = begin;
    }
    /// <summary>
    /// distanceXZ is the full 3D distance and dirXZ the full 3D direction. Begin (0,0,0) and end
    /// (10,0,0) give ratioY 1, ratioXZ 0.5 and ratioUp 0.1, so the point is (5,1,0). An end
    /// straight above gives ratioY 0 and returns the end itself, and the clamp keeps ratioY from
    /// going negative.
    /// </summary>
    static Vector3 caculateImpactPoint(Vector3 beginPos, Vector3 endPos)
    {
        Vector3 impactPos = Vector3.zero;
        Vector3 dirXZ = (endPos - beginPos).normalized;
        float distanceXZ = Vector3.Distance(beginPos, endPos);
        float distanceY = endPos.y - beginPos.y;
        if (distanceXZ < distanceY)
        {
            distanceY = distanceXZ;
        }
        float ratioY = (distanceXZ - distanceY) / distanceXZ;
        float ratioXZ = 1f - ratioY * 0.5f;
        float ratioUp = ratioY * 0.1f;
        dirXZ = dirXZ * ratioXZ * distanceXZ + Vector3.up * ratioUp * distanceXZ;
        impactPos = beginPos + dirXZ;
        return impactPos;
    }

    /// <summary>
    /// Before all_t has passed, the object follows the curve. After that, it either snaps to the
    /// end and stops when hasEnd is set, or keeps moving along its last facing at speed.
    /// </summary>
    void Update()
    {
        if (gov.go != null)
        {
            if ((gov.last_t / gov.all_t) >= 1)
            {
                if (gov.hasEnd)
                {
                    Vector3 pp;
                    {
                        pp = iTweenPath.PathGetPointByCP(ref gov.paths, 1);
                        Vector3 cur = pp - gov.lastPos;
                        if (cur != Vector3.zero)
                        {
                            gov.go.transform.forward = cur;
                        }
                        gov.go.transform.position = pp;
                    }
                    this.Stop();
                }
                else
                {
                    gov.go.transform.Translate(gov.go.transform.forward * gov.speed * Time.deltaTime, Space.World);
                    gov.last_t += Time.deltaTime;
                }
            }
            else
            {
                // The elapsed fraction is eased and clamped to 0..1 before sampling; all_t 2 and
                // last_t 0.5 give a raw fraction of 0.25.
                float fff = GEaseType.easeInOutQuad(0, 1, gov.last_t / gov.all_t);
                fff = Mathf.Clamp01(fff);
                Vector3 pp = iTweenPath.PathGetPointByCP(ref gov.paths, fff);
                // Facing changes only on a nonzero step, so a frame without movement keeps the
                // previous direction.
                Vector3 cur = pp - gov.lastPos;
                if (cur != Vector3.zero)
                {
                    gov.go.transform.forward = cur;
                }
                gov.go.transform.position = pp;
                gov.lastPos = pp;

                gov.last_t += Time.deltaTime;
            }
        }

    }

    #endregion 抛物线辅助
}
