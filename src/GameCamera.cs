using UnityEngine;

/// <summary>
/// The battle's main camera. Each LateUpdate it takes the transform its CameraTarget asks for and
/// writes its own position and forward back to the target; its field of view moves toward
/// DesiredCameraFov at the speed SetFov gave, in degrees a second.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera Instance { get; private set; }

    public Camera MainCamera { get; private set; }

    public float DefaultFOV = 60f;

    public float DesiredCameraFov { get; private set; }

    public Vector3 CameraPosition { get { return transform.position; } }

    private float fovSpeed;
    private CameraTarget target;

    void Awake()
    {
        Instance = this;
        MainCamera = GetComponent<Camera>();
        if (MainCamera == null)
        {
            MainCamera = Camera.main;
        }
        MainCamera.fieldOfView = DefaultFOV;
        DesiredCameraFov = DefaultFOV;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void FollowTarget(GameObject go)
    {
        target = go != null ? go.GetComponent<CameraTarget>() : null;
    }

    public void SetFov(float fov, int speed)
    {
        DesiredCameraFov = fov;
        fovSpeed = speed;
    }

    /// <summary>
    /// Back to DefaultFOV + fovOffset at speed.
    /// </summary>
    public void Reset(float fovOffset, int speed)
    {
        SetFov(DefaultFOV + fovOffset, speed);
    }

    /// <summary>
    /// The current field of view over the default one: aiming turns slower when zoomed in.
    /// </summary>
    public float GetFovRatioExp()
    {
        return MainCamera.fieldOfView / DefaultFOV;
    }

    public void ShowMainCamera(bool show)
    {
        MainCamera.enabled = show;
    }

    void LateUpdate()
    {
        if (!Mathf.Approximately(MainCamera.fieldOfView, DesiredCameraFov))
        {
            float step = fovSpeed * Time.deltaTime;
            float fov = MainCamera.fieldOfView;
            fov = fov < DesiredCameraFov ? Mathf.Min(fov + step, DesiredCameraFov) : Mathf.Max(fov - step, DesiredCameraFov);
            MainCamera.fieldOfView = fov;
        }

        if (target == null)
            return;

        Transform desired = target.GetDesiredCameraTransform();
        if (desired != null)
        {
            transform.position = desired.position;
            transform.rotation = desired.rotation;
        }
        target.CameraPosition = transform.position;
        target.CameraDirection = transform.forward;
    }
}
