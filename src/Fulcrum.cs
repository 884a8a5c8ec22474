/*
 * Holds two independent pieces. Frustum tests points and segments against a snapshot of a camera's
 * view volume. Fulcrum drops a line from each corner of a rectangular footprint onto the ground,
 * sorts the hit points by height, and spans a plane from the highest corner, one neighbor and the
 * diagonal corner. The plane's upward normal orients a child object, and the child's rotation is
 * published as OutQuaternion. Update redoes this only when the child's world pose has changed.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Every field is copied by SetupCamera and nothing refreshes them, so call it before testing and
/// again after the camera moves.
/// </summary>
public struct Frustum
{
    public enum Location
    {
        Outside,
        Intersect,
        Inside
    }
    Vector3 cameraPos;

    Vector3 cameraDir;

    Vector3 _forward;

    Vector3 _up;

    Vector3 _right;

    float near;

    float far;

    float ratio;

    float tan;

    /// <summary>
    /// far -1 keeps the camera's far clip plane. tan is the tangent of half the vertical field of
    /// view, so 60 degrees gives about 0.577.
    /// </summary>
    public void SetupCamera(Camera camera, float far = -1f)
    {
        this.ratio = camera.aspect;
        this.near = camera.nearClipPlane;
        this.far = far != -1f ? far : camera.farClipPlane;
        this.tan = Mathf.Tan(camera.fieldOfView * (Mathf.PI / 180f) * 0.5f);

        Transform cameraTrans = camera.transform;
        this.cameraPos = cameraTrans.position;
        this.cameraDir = cameraTrans.forward;

        this._forward = cameraTrans.forward;
        this._right = cameraTrans.right;
        this._up = cameraTrans.up;
    }

    /// <summary>
    /// Projects the offset onto the camera axes. At depth z the half-height is z*tan and the
    /// half-width is that times aspect. With tan 0.577 and aspect 16/9, a point 10 units ahead is
    /// inside within 5.77 up or down and 10.26 sideways.
    /// </summary>
    public Location PointInFrustum(Vector3 p)
    {
        float ld;
        float yd;
        float xd;

        float z;
        Vector3 localPoint = p - cameraPos;

        z = Vector3.Dot(localPoint, this._forward);

        if (z < this.near || z > far) // outside the near or far clipping plane
        {
            return Location.Outside;
        }

        yd = Vector3.Dot(localPoint, this._up);
        ld = z * tan;
        if (yd > ld || yd < -ld) // outside the top or bottom plane
        {
            return Location.Outside;
        }

        xd = Vector3.Dot(localPoint, this._right);
        ld *= ratio;
        if (xd > ld || xd < -ld) // outside the left or right plane
        {
            return Location.Outside;
        }

        return Location.Inside;
    }

    /// <summary>
    /// Counts as Inside if either endpoint is. Otherwise it tests the point
    /// UnGfx.ClosePointOfTwoLines gives for the segment and the view axis out to far, so a segment
    /// with both ends outside can still count as Inside.
    /// </summary>
    public Location LineInFrustumFast(Vector3 lineStart, Vector3 lineEnd)
    {
        if (PointInFrustum(lineStart) != Location.Outside)
        {
            return Location.Inside;
        }
        if (PointInFrustum(lineEnd) != Location.Outside)
        {
            return Location.Inside;
        }
        Vector3 center = UnGfx.ClosePointOfTwoLines(lineStart, lineEnd, cameraPos, cameraPos + cameraDir * far);
        return PointInFrustum(center);
    }
}

public class Fulcrum : MonoBehaviour
{
    [SerializeField]
    Vector3 size;

    [SerializeField]
    float testH;

    Vector3 v1;
    Vector3 v2;
    Vector3 v3;
    Vector3 v4;

    Vector3 v1_end;
    Vector3 v2_end;
    Vector3 v3_end;
    Vector3 v4_end;

    Vector3 v_1;
    Vector3 v_2;
    Vector3 v_3;
    Vector3 v_4;
    Vector3 vc1;
    Vector3 vc2;
    Vector3 vc3;

    /// <summary>
    /// One footprint corner with links to its two adjacent corners and its diagonal. Indices 1 to 4
    /// run around the rectangle.
    /// </summary>
    class VPoint
    {
        public Vector3 point;
        public VPoint sideLeft;
        public VPoint sideRight;
        public VPoint outSide;
        public int index = 1;
    }

    List<VPoint> vps = new List<VPoint>();

    VPoint vp1;
    VPoint vp2;
    VPoint vp3;
    VPoint vp4;

    /// <summary>
    /// Awake replaces this with ObjectLayerMask.PhysicsScene, so the serialized value matters only
    /// for gizmos drawn before Awake.
    /// </summary>
    [SerializeField]
    int layerMask = 1;

    /// <summary>
    /// Serves as Update's change detector and also receives the computed rotation.
    /// </summary>
    GameObject test;

    [HideInInspector]
    public Quaternion OutQuaternion;

    Vector3 lastPos = Vector3.zero;
    Vector3 lastRot = Vector3.zero;
    private void Awake()
    {
        vp1 = new VPoint();
        vp2 = new VPoint();
        vp3 = new VPoint();
        vp4 = new VPoint();

        vp1.index = 1;
        vp2.index = 2;
        vp3.index = 3;
        vp4.index = 4;

        vp1.sideRight = vp2;
        vp1.sideLeft = vp4;
        vp1.outSide = vp3;

        vp2.sideRight = vp3;
        vp2.sideLeft = vp1;
        vp2.outSide = vp4;

        vp3.sideRight = vp2;
        vp3.sideLeft = vp4;
        vp3.outSide = vp1;

        vp4.sideRight = vp3;
        vp4.sideLeft = vp1;
        vp4.outSide = vp2;

        vps.Clear();
        vps.Add(vp1);
        vps.Add(vp2);
        vps.Add(vp3);
        vps.Add(vp4);
        test = new GameObject("__test");
        test.transform.SetParent(transform);
        lastPos = test.transform.position;
        lastRot = test.transform.eulerAngles;

        layerMask = ObjectLayerMask.PhysicsScene;
    }
    /// <summary>
    /// Rebuilds the corner ring, so gizmos work without Awake. Each corner sits half of size.x
    /// along right and half of size.z along forward from this position, and drops testH straight
    /// down in world space. A hit is raised 0.01 above the surface; a miss keeps the drop end.
    /// </summary>
    void DeepTest()
    {
        vp1 = new VPoint();
        vp2 = new VPoint();
        vp3 = new VPoint();
        vp4 = new VPoint();

        vp1.index = 1;
        vp2.index = 2;
        vp3.index = 3;
        vp4.index = 4;

        vp1.sideRight = vp2;
        vp1.sideLeft = vp4;
        vp1.outSide = vp3;

        vp2.sideRight = vp3;
        vp2.sideLeft = vp1;
        vp2.outSide = vp4;

        vp3.sideRight = vp2;
        vp3.sideLeft = vp4;
        vp3.outSide = vp1;

        vp4.sideRight = vp3;
        vp4.sideLeft = vp1;
        vp4.outSide = vp2;

        vps.Clear();
        vps.Add(vp1);
        vps.Add(vp2);
        vps.Add(vp3);
        vps.Add(vp4);
        v1 = transform.position - size.x * transform.right * 0.5f + size.z * transform.forward * 0.5f;
        v2 = transform.position + size.x * transform.right * 0.5f + size.z * transform.forward * 0.5f;
        v3 = transform.position + size.x * transform.right * 0.5f - size.z * transform.forward * 0.5f;
        v4 = transform.position - size.x * transform.right * 0.5f - size.z * transform.forward * 0.5f;

        v1_end = v1 + Vector3.down * testH;
        v2_end = v2 + Vector3.down * testH;
        v3_end = v3 + Vector3.down * testH;
        v4_end = v4 + Vector3.down * testH;

        RaycastHit hit;

        if (Physics.Linecast(v1, v1_end, out hit, layerMask, QueryTriggerInteraction.Ignore))
        {
            v_1 = hit.point + Vector3.up * 0.01f;
        }
        else
        {
            v_1 = v1_end;
        }

        if (Physics.Linecast(v2, v2_end, out hit, layerMask, QueryTriggerInteraction.Ignore))
        {
            v_2 = hit.point + Vector3.up * 0.01f;
        }
        else
        {
            v_2 = v2_end;
        }

        if (Physics.Linecast(v3, v3_end, out hit, layerMask, QueryTriggerInteraction.Ignore))
        {
            v_3 = hit.point + Vector3.up * 0.01f;
        }
        else
        {
            v_3 = v3_end;
        }

        if (Physics.Linecast(v4, v4_end, out hit, layerMask, QueryTriggerInteraction.Ignore))
        {
            v_4 = hit.point + Vector3.up * 0.01f;
        }
        else
        {
            v_4 = v4_end;
        }
    }

    /// <summary>
    /// Moving this object moves the child. OutQuaterntion rewrites the child's rotation after
    /// lastRot is saved, so the next frame reruns whenever the written rotation differs.
    /// </summary>
    private void Update()
    {
        if (test.transform.position == lastPos && test.transform.eulerAngles == lastRot)
        {
            return;
        }
        lastPos = test.transform.position;
        lastRot = test.transform.eulerAngles;
        DeepTest();
        OutQuaterntion();
    }

    void OutQuaterntion()
    {
        vp1.point = v_1;
        vp2.point = v_2;
        vp3.point = v_3;
        vp4.point = v_4;

        // The sort is by descending y, so k is the highest corner.
        vps.Sort(Sort);
        VPoint k = vps[0];

        RaycastHit hit;
        bool leftE = false;
        bool rightE = false;
        // A hit means something on layerMask lies between that neighbor and k.
        if (Physics.Linecast(k.sideLeft.point, k.point, out hit, layerMask, QueryTriggerInteraction.Ignore))
        {
            leftE = true;
        }
        if (Physics.Linecast(k.sideRight.point, k.point, out hit, layerMask, QueryTriggerInteraction.Ignore))
        {
            rightE = true;
        }

        // Both edges blocked picks the farther neighbor, only left blocked picks the right, and
        // any other case picks the left.
        if (leftE && rightE)
        {
            if (Vector3.Distance(k.point, k.sideLeft.point) > Vector3.Distance(k.point, k.sideRight.point))
            {
                vc2 = k.sideLeft.point;
            }
            else
            {
                vc2 = k.sideRight.point;
            }
        }
        else if (leftE)
        {
            vc2 = k.sideRight.point;
        }
        else
        {
            vc2 = k.sideLeft.point;
        }

        vc1 = k.point;
        vc3 = k.outSide.point;
        Vector3 cur_d = vc2 - vc1;
        Vector3 outSideDir = vc2 - vc3;
        // Gives the normal of the plane through the three points. For example, k (0,1,0), vc2
        // (1,1,0) and vc3 (1,0,-1) give cur_d (1,0,0) and outSideDir (0,1,1). Their cross product
        // is (0,-1,1), flipped below to (0,1,-1), a 45-degree tilt.
        Vector3 cross = Vector3.Cross(cur_d, outSideDir);

        Debug.DrawRay(transform.position, cross, Color.gray);
        if (cross.y < 0)
        {
            cross = -cross;
        }

        test.transform.up = cross;

        test.transform.rotation *= Quaternion.AngleAxis(transform.eulerAngles.y, Vector3.up);//自身y轴旋转

        OutQuaternion = test.transform.rotation;
    }

    static int Sort(VPoint v1, VPoint v2)
    {
        return v2.point.y.CompareTo(v1.point.y);
    }

    /// <summary>
    /// Recomputes the corners every gizmo pass, in edit mode too. Blue spheres show the plane
    /// points from the last OutQuaterntion run.
    /// </summary>
    void OnDrawGizmos()
    {
        DeepTest();

        Gizmos.DrawLine(v1, v2);
        Gizmos.DrawLine(v2, v3);
        Gizmos.DrawLine(v1, v4);
        Gizmos.DrawLine(v3, v4);

        Gizmos.DrawLine(v1, v1_end);
        Gizmos.DrawLine(v2, v2_end);
        Gizmos.DrawLine(v3, v3_end);
        Gizmos.DrawLine(v4, v4_end);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(v_1, 0.05f);
        Gizmos.DrawSphere(v_2, 0.05f);
        Gizmos.DrawSphere(v_3, 0.05f);
        Gizmos.DrawSphere(v_4, 0.05f);

        if (vp1 != null)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(vc1, 0.06f);
            Gizmos.DrawWireSphere(vc2, 0.06f);
            Gizmos.DrawWireSphere(vc3, 0.06f);
        }
    }
}
