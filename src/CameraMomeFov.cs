/*
 * Drives a close-up camera that zooms in on a target. Awake hides the main game camera and
 * OnDestroy shows it again. Start places this camera at an offset in the target's local space,
 * aims it at the target, sets a wide FOV and starts a 0.5 second delay. LateUpdate then runs a
 * RoteType state machine: RotTo zooms to m_fovTo, Wait holds it, and RotFrom zooms back to
 * m_fovFrom. Reaching each end fires the static Tofinish or Backfinish hook. Both hooks start as
 * empty methods that other code can replace.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;

public class CameraMomeFov : MonoBehaviour
{
    public delegate void CameraFovCall();

    /// <summary>
    /// Static, so the hook is shared by every instance. It starts as the empty TofinishiCall and is
    /// invoked once per zoom-in, when the snap to m_fovTo happens.
    /// </summary>
    public static CameraFovCall Tofinish = new CameraFovCall(TofinishiCall);

    public GameObject obj;
    public float distance = 10.0f;
    public float height = 2.0f;
    public float damping = 5.0f;
    public float rotationDamping = 10.0f;
    public float bumperDistanceCheck = 2.5f;
    public float bumperCameraHeight = 1.0f;
    private bool smppthRotation = false;
    public float x_;

    /// <summary>
    /// This is the Lerp rate per second. It grows by m_Aspeed each second while zooming in and
    /// shrinks while zooming out, so the zoom-in speeds up and the zoom-out slows down.
    /// </summary>
    public float m_fovSpeed = 1.0f;
    public float m_Aspeed = 1.0f;
    /// <summary>
    /// The field of view goes from wide (m_fovFrom, 70 degrees) to narrow (m_fovTo, 20 degrees), so
    /// the close-up is a zoom-in.
    /// </summary>
    private float m_fovTo = 20.0f;
    private float m_fovFrom = 70.0f;

    private Vector3 targetLookAtOffset;
    private Vector3 bumperRayOffset;
    private enum RoteType
    {
        None = 0,
        RotTo,
        Wait,
        RotFrom,
    }
    /// <summary>
    /// Holds the current RoteType phase as an int; every comparison casts the enum.
    /// </summary>
    private int rotate = (int)(RoteType.None);
    private Camera mcamera;

    public EnemyCloseup lookConfig;

    public static void TofinishiCall()
    {    
    }

    void Awake()
    {
        // The main camera is hidden so this camera's view is the one seen; OnDestroy reverses
        // this.
        if (GameCamera.Instance != null) {
            GameCamera.Instance.ShowMainCamera(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start needs a Camera on this object and obj assigned, because obj.transform is read
        // right away.
        mcamera = transform.GetComponent<Camera>();
        lookatobj(obj.transform);
        mcamera.fieldOfView = m_fovFrom;
        // The zoom begins only after the 0.5 second wait in OnStartFil sets the RotTo phase.
        Client.StartMonoCoroutine(OnStartFil());
    }

    void OnDestroy()
    {
        if (GameCamera.Instance != null) {
            GameCamera.Instance.ShowMainCamera(true);
        }
    }

    IEnumerator OnStartFil()
    {
        yield return new WaitForSeconds(0.5f);
        rotate = (int)(RoteType.RotTo);
    }

    void LateUpdate()
    {
        this.obj = null;
        if (obj)
        {
            return;
        }
        if (rotate == (int)(RoteType.RotTo))
        {
            // Lerp approaches the target asymptotically, so a 0.1 degree threshold ends the phase.
            // Worked example at 60 fps with speed 1: speed becomes about 1.0167, t is about
            // 0.0169, and the FOV moves from 70 to about 69.15 on the first frame.
            var offset = Mathf.Abs((mcamera.fieldOfView - m_fovTo));
            if (offset > 0.1f)
            {
                m_fovSpeed += m_Aspeed * Time.deltaTime;
                mcamera.fieldOfView = Mathf.Lerp(mcamera.fieldOfView, m_fovTo, m_fovSpeed * Time.deltaTime);
            }
            else
            {
                mcamera.fieldOfView = m_fovTo;
                rotate = (int)(RoteType.Wait);
                if (Tofinish != null)
                {
                    Tofinish.Invoke();
                }
            }
        }
        else if (rotate == (int)(RoteType.Wait))
        {
            // While waiting, the FOV is re-pinned every frame.
            mcamera.fieldOfView = m_fovTo;
        }
        else if (rotate == (int)(RoteType.RotFrom))
        {
            var offset = Mathf.Abs((mcamera.fieldOfView - m_fovFrom));
            if (offset > 0.1f)
            {
                // Mathf.Lerp clamps t to the range 0 to 1, so once m_fovSpeed drops to zero or
                // below, the FOV stops moving toward m_fovFrom.
                m_fovSpeed -= m_Aspeed * Time.deltaTime;
                mcamera.fieldOfView = Mathf.Lerp(mcamera.fieldOfView, m_fovFrom, m_fovSpeed * Time.deltaTime);

            }
            else
            {
                mcamera.fieldOfView = m_fovFrom;
                rotate = (int)(RoteType.None);             
                if (Backfinish != null)
                {
                    Backfinish.Invoke();
                }
            }
        }
    }
    void lookatobj(Transform target)
    {
        // TransformPoint applies the target's position, rotation and scale. With the defaults, the
        // camera sits 10 units along the target's forward axis and 2 units up, shifted x_
        // sideways.
        Vector3 wantedPosition = target.TransformPoint(x_, height, distance);

        transform.position = wantedPosition;

        Vector3 lookatobj = target.position;
        // The rotation is computed before the type-based lift below. The camera is then raised 1
        // unit without being re-aimed, so the target sits a little lower in the frame.
        Quaternion wantedRotation = Quaternion.LookRotation(lookatobj - transform.position, target.up);

        // The private flag starts false and nothing here sets it, so the direct assignment branch
        // is the one taken.
        if (smppthRotation)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else
        {
            transform.rotation = wantedRotation;
        }

        // The "human", "tanke" and "turret" types each raise the camera by 1 unit. Any other type,
        // or a null lookConfig, leaves the position as computed.
        if (lookConfig != null && lookConfig.type.Equals("human"))
        {
            wantedPosition += new Vector3(0, 1, 0);
        }
        else if (lookConfig != null && lookConfig.type.Equals("tanke"))
        {
            wantedPosition += new Vector3(0, 1f, 0);
        }
        else if (lookConfig != null && lookConfig.type.Equals("turret")) 
        {
            wantedPosition += new Vector3(0, 1f, 0);
        }

        transform.position = wantedPosition;
    }

    public delegate void CameraFovBackCall();
    public static CameraFovBackCall Backfinish = new CameraFovBackCall(BackFinishCall);

    public static void BackFinishCall()
    {
    }
}
