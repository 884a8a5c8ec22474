/*
 * Turns presses and drags on a UI widget into joystick readings sent through the static
 * RockerEvent. OnPress moves the background to the touch for the Free type, or records a starting
 * offset for the Semi_free type. OnDrag adds each drag delta to the offset. UpdateCenterPos clamps
 * that offset to the background radius, and UpdateCall scales it into a reading of length at most
 * 1 and raises the event. While the rocker is held and Is_Continue is set, Update resends the
 * reading every frame. Every rocker uses the same event, and each reading carries its rocker's
 * name.
 */
using UnityEngine;


[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(BoxCollider))]
public class Rocker : UIWidgetContainer
{
    //摇杆信息
    public struct RockerData
    {
        public string name;
        public ERockerState state;
        public Vector2 offset;
        public Vector2 delta;
    }
    //定义操控委托 
    public delegate void RockerDelegate(RockerData data);

    //定义操杆修事件
    public static RockerDelegate RockerEvent;

    /// <summary>
    /// 摇杆名字
    /// </summary>
    [SerializeField]
    private string rockerName;
    /// <summary>
    /// 摇杆类型
    /// </summary>
    [SerializeField]
    private ERockerType rockerType;
    //中心点位置
    [SerializeField]
    private UIWidget rockerCenter;
    //背景图片
    [SerializeField]
    private UIWidget rockerBg;

    [SerializeField]
    private UISprite rockerCenterSp;

    //半径
    private float radius;
    //是否持续触发
    [SerializeField]
    private bool Is_Continue = false;
    private bool isActive = false;
    Vector3 pressPos;
    Vector3 offset;
    //摇杆信息
    private RockerData rockerData;
    Vector3 curHitPos;

    private int depth = -1000;
    private Bounds bounds = new Bounds();

    void Awake()
    {
        // The radius is half the background's local width, so a background 200 wide gives 100, the
        // distance that maps to a full reading of 1.
        radius = rockerBg.localSize.x * 0.5f;
        rockerData.name = rockerName;

        // CalculateInBox uses this depth to ignore widgets drawn below this one.
        depth = GetComponent<UIWidget>().depth;
    }
    private Vector3 CurHitPoint
    {
        get
        {
            // Projects the touch into world space and zeroes z, so positions compare in the UI
            // plane.
            curHitPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
            curHitPos.z = 0.0f;
            return curHitPos;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        isActive = isPressed;

        if (rockerType == ERockerType.Free)
        {
            rockerBg.transform.position = CurHitPoint;
        }

        offset = Vector3.zero;

        rockerData.delta = Vector2.zero;

        if (isPressed)
        {
            pressPos = CurHitPoint;

            if (rockerType == ERockerType.Semi_free)
            {
                // Dividing by the world scale turns the offset into the center's local units,
                // which match the localPosition it is later given.
                offset = (CurHitPoint - rockerCenter.transform.position) / rockerCenter.transform.lossyScale.x;
            }

            UpdateCenterPos();

            rockerData.state = ERockerState.Begin;

            UICamera.currentTouch.dragStarted = true;
        }
        else
        {
            rockerBg.transform.localPosition = Vector3.zero;
            rockerCenter.transform.localPosition = Vector3.zero;

            // After release, the press position returns to the background's resting position,
            // which CalculateInBox tests from then on.
            pressPos = rockerBg.transform.position;

            rockerData.state = ERockerState.End;
        }

        UpdateCall();

    }

    protected virtual void OnDrag(Vector2 delta)
    {
        // If the touch has moved onto another widget whose box holds the press point, the press
        // ends as if released.
        if (CalculateInBox())
        {
            OnPress(false);
            return;
        }

        // The drag delta is added to the local offset without any scaling.
        Vector3 deltaD = delta;

        offset += deltaD;

        UpdateCenterPos();

        rockerData.delta = delta;
        rockerData.state = ERockerState.HoldOnce;

        UpdateCall();
    }

    bool CalculateInBox()
    {
        // Acts only when the touch is over an object other than the one first pressed.
        if (UICamera.currentTouch.current != null && UICamera.currentTouch.pressed != UICamera.currentTouch.current)
        {
            var widget = UICamera.currentTouch.current.GetComponent<UIWidget>();
            // Widgets with a lower depth than this rocker are skipped, so only widgets at or above
            // it can end the drag.
            if (widget && widget.depth < depth)
            {
                return false;
            }

            var box = UICamera.currentTouch.current.GetComponent<BoxCollider>();
            if (box != null)
            {
                bounds.center = UICamera.currentTouch.current.transform.position + box.center;
                // The box size is scaled on all three axes by the x of the lossy scale only.
                bounds.size = box.size * box.transform.lossyScale.x;

                var newPos = pressPos;
                // Copying z from the box center leaves only x and y to decide containment.
                newPos.z = bounds.center.z;

                if (bounds.Contains(newPos))
                {
                    return true;
                }
            }
        }

        return false;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0,1,0, 0.2f);
        Gizmos.DrawCube(bounds.center, bounds.size);
    }

    void Update()
    {
        if (Is_Continue && isActive)
        {
            rockerData.state = ERockerState.Holding;
            UpdateCall();
            // The delta is cleared after each send, so a drag delta is reported once while the
            // offset keeps being sent every frame.
            rockerData.delta = Vector2.zero;
        }
    }

    void UpdateCenterPos()
    {
        rockerCenter.transform.localPosition = offset;

        // Clamps to the circle: with radius 100, an offset of (120, 160) has length 200 and
        // becomes (60, 80).
        if (offset.sqrMagnitude > radius * radius)
        {
            offset = offset.normalized * radius;
            rockerCenter.transform.localPosition = offset;
        }
    }

    void UpdateCall()
    {
        // The reading is the center position over the radius, so (60, 80) / 100 gives (0.6, 0.8).
        // Normalizing brings any length above 1 back to 1.
        Vector3 vec = rockerCenter.transform.localPosition / radius;
        if (vec.magnitude > 1)
        {
            vec = vec.normalized;
        }
        rockerData.offset.Set(vec.x, vec.y);

        if (RockerEvent != null)
            RockerEvent(rockerData);
    }

    void OnDestroy()
    {
        // Clears the shared event, which removes every subscriber, including those of other
        // rockers.
        RockerEvent = null;
    }

    void OnEnable()
    {
        rockerBg.transform.localPosition = Vector3.zero;
        rockerCenter.transform.localPosition = Vector3.zero;

        rockerData.state = ERockerState.End;
    }

    void OnDisable()
    {
        rockerData.delta = Vector2.zero;
        rockerData.offset = Vector2.zero;
        rockerData.state = ERockerState.End;

        // A held continuous rocker sends an End reading on disable, so listeners see the release.
        if (isActive && Is_Continue)
        {
            OnPress(false);
        }
    }
	/// <summary>
	/// 设置中心点图片
	/// </summary>        
	public void SetCenterSp(string spName)
	{
	    if (rockerCenterSp != null)
	    {
	        rockerCenterSp.spriteName = spName;
	        rockerCenterSp.MakePixelPerfect();
	    }
	}
}
