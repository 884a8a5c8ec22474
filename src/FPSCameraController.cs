/*
 * Drives a first-person camera's local rotation, position and field of view each frame from
 * several independent effects. Start records the resting angle and position. ShootFire or
 * RecoilEffect starts a short coroutine that kicks pitch and yaw, then clears m_IsBackToNormal so
 * UpdateShakeBack eases the camera back to rest. Update runs the side move, bullet-camera spin,
 * explosion sway, recoil return and positional offset in that order, so later steps overwrite what
 * earlier ones wrote that frame. It then steps the field of view toward minFov or maxFov while
 * m_ChangeCamera is set.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FPSCameraController : MonoBehaviour
{
    Transform m_bullletCameraRoot;
    float m_BulletTargetDis;
    public Transform followTarget;
    public Transform m_transform;
    public Vector3 m_CurAngle;
    /// <summary>
    /// Resting angle in the -180 to 180 range, captured in Start. Both the recoil return and the
    /// explosion sway end on this angle.
    /// </summary>
    public Vector3 m_OrignAngle;
    public Vector3 m_OrignPosition;
    public Vector3 m_LeftPosition;
    public Vector3 m_RightPosition;
    public Vector3 m_TargetPosition;
    //更换角色时相机移动
    private Vector3 m_moveper_value;
    /// <summary>
    /// While true, UpdateRLMove eases the camera's x toward m_TargetPosition, and it clears itself
    /// on arrival.
    /// </summary>
    private bool m_IsCameraMove;

    public float minFov = 15f;
    public float maxFov = 45f;
    public float sensitivity = 0.25f;
    public bool m_ChangeCamera = false;
    public bool IsFirst = false;


    public float smooth;

    private void Start()
    {
        //查找新相机绑定点
        GameObject newCameraRootObj = GameObject.Find("CameraRoot");
        if (newCameraRootObj != null)
        {
            followTarget = newCameraRootObj.transform;
        }
        //存储相机默认值
        m_OrignAngle = this.transform.localEulerAngles;
        m_OrignAngle = AngleCorrect(m_OrignAngle);
        m_OrignPosition = this.transform.localPosition;

        // Vector3.left times 1.3 lowers x, so this position sits 1.3 units below the resting x,
        // while the left position is the resting position itself.
        m_RightPosition = m_OrignPosition + Vector3.left * 1.3f;
        m_LeftPosition = m_OrignPosition;
        m_TargetPosition = m_LeftPosition;
        m_CurAngle = m_OrignAngle;
        m_transform = transform;

        smooth = 0.25f;
        maxFov = 45;
        shakeRotate = new Vector3(5f, 0, 0);
        m_isExplosion = false;

        // Spin direction and per-frame step for BulletCameraUpdate: -0.01 degrees of yaw each
        // frame.
        RotateDir = -1;
        RotateSpeef = 0.01f;


    }
    private Vector3 AngleCorrect(Vector3 _orgAngles)
    {
        _orgAngles.x = AngleReset(_orgAngles.x);
        _orgAngles.y = AngleReset(_orgAngles.y);
        _orgAngles.z = AngleReset(_orgAngles.z);
        return _orgAngles;
    }

    /// <summary>
    /// Maps angles above 180 into the negative range, e.g. 350 becomes -10, so differences from the
    /// resting angle are small signed numbers instead of jumps near 360.
    /// </summary>
    private float AngleReset(float _value)
    {
        if (_value > 180) _value -= 360;
        if (_value < -180) _value += 360;
        return _value;
    }

    public float m_MaxupValue = 3;
    public float m_upValue = 0.3f;
    public float m_dowmValue = 0.1f;
    public float m_shakeValue = 0.3f;
    protected float m_curshakeTime = 2.5f;
    // 控制相机参数初始化
    public void Init(float maxUpValue,
                                   float backSpeed,
                                   float downValue,
                                   float upValue,
                                   float shakeValue,
                                   float recoil,
                                   Vector3 cameraPos)
    {
        // Overrides the recoil tuning and moves the camera. m_OrignPosition, taken in Start, is
        // not updated by this call.
        m_MaxupValue = maxUpValue;
        m_back_speed = backSpeed;
        m_dowmValue = downValue;
        m_upValue = upValue;
        m_shakeValue = shakeValue;
        m_recoil = recoil;
        this.transform.localPosition = cameraPos;
    }

    public void ShootFire()
    {
        m_CurAngle = m_transform.localEulerAngles;
        RecoilEffect();
    }

    // 后坐力调用
    public float m_back_speed = 0.25f;
    private bool m_IsBackToNormal = true;
    public void RecoilEffect()
    {
        
            StartCoroutine(Shake(1.5f));
    }

    IEnumerator Shake(float _value)
    {
        // The pitch kick lies between m_dowmValue and m_upValue, e.g. 0.1 to 0.3 degrees with the
        // defaults. The yaw jitter lies between minus and plus m_shakeValue.
        float shakeX = Random.Range(m_dowmValue, m_upValue);
        float shakeY = Random.Range(-m_shakeValue, m_shakeValue);
        if (m_transform.localEulerAngles.x > 180)
            m_CurAngle.x = m_transform.localEulerAngles.x - 360;
        else if (m_transform.localEulerAngles.x < -180)
            m_CurAngle.x = m_transform.localEulerAngles.x + 360;
        else m_CurAngle.x = m_transform.localEulerAngles.x;

        if (m_transform.localEulerAngles.y > 180)
            m_CurAngle.y = m_transform.localEulerAngles.y - 360;
        else if (m_transform.localEulerAngles.y < -180)
            m_CurAngle.y = m_transform.localEulerAngles.y + 360;
        else m_CurAngle.y = m_transform.localEulerAngles.y;

        // Once the pitch has drifted from the original by more than |m_MaxupValue * m_recoil|, the
        // upward kick is dropped. For example, a max of 3 and a recoil of 1 cap it at 3 degrees.
        if (Mathf.Abs(Mathf.Abs(m_CurAngle.x - m_OrignAngle.x)) > Mathf.Abs(m_MaxupValue * m_recoil))
        {
            shakeX = 0;
            m_IsBackToNormal = false;
        }

        float tim = _value;
        m_curshakeTime = tim;
        // With _value 1.5 and steps of 0.5, the loop runs three frames, each turning by a third of
        // shakeX and shakeY, so the full kick lands in three frames.
        while (tim > 0f)
        {
            yield return null;
            tim -= 0.5f;
            m_curshakeTime = tim;
            m_transform.Rotate(Vector3.left, 0.5f / (float)_value * shakeX);
            m_transform.Rotate(Vector3.up, 0.5f / (float)_value * shakeY);
        }
        // Clearing the flag hands control to UpdateShakeBack, which returns the camera to its
        // resting angle.
        m_IsBackToNormal = false;
    }
    private void Update()
    {
        UpdateRLMove();
        BulletCameraUpdate();
        UpdateExplosion();
        UpdateShakeBack();
        UpDateposition();      

        if (m_ChangeCamera)
        {
            if (IsFirst)
            {
                // Zooms in at the full FOV range divided by sensitivity per second, e.g. 30 / 0.25
                // = 120 degrees a second, so 45 to 15 takes a quarter second.
                float fov = Camera.main.fieldOfView;
                // The flag clears once the FOV is at minFov, and the clamped step in the block
                // below still runs on that frame.
                if (fov <= minFov)
                    m_ChangeCamera = false;
                {
                    fov -= Mathf.Abs(maxFov - minFov) / sensitivity * Time.deltaTime;
                    fov = Mathf.Clamp(fov, minFov, maxFov);
                    Camera.main.fieldOfView = fov;
                }
            }
            else
            {
                float fov = Camera.main.fieldOfView;
                if (fov >= maxFov)
                    m_ChangeCamera = false;
                {
                    fov += Mathf.Abs(maxFov - minFov) / sensitivity * Time.deltaTime;
                    fov = Mathf.Clamp(fov, minFov, maxFov);
                    Camera.main.fieldOfView = fov;
                }
            }
        }
    }
    public Vector3 m_deltaShackOrgPos;
    public Vector3 m_deltaOrgRotation;
    public bool m_IsDeltaShack = false;
    public Vector3 m_deltaPos = Vector3.zero;

    public void UpDateposition()
    {
        if (m_IsDeltaShack)
        {
            // Runs last in Update, so while m_IsDeltaShack is set, this offset position overrides
            // the side move from UpdateRLMove.
            m_transform.localPosition = m_deltaShackOrgPos + m_deltaPos;
        }
    }

    void UpdateShakeBack()
    {
        if (!(m_IsBackToNormal))
        {
            float minValue = 0.08f;
            // Per-frame return step in degrees, scaled by frame time, e.g. 0.25 * 0.016 * 100 =
            // 0.4 at about 60 frames a second.
            float v = m_back_speed * Time.deltaTime * 100;

            if (m_transform.localEulerAngles.x > 180)
                m_CurAngle.x = m_transform.localEulerAngles.x - 360;
            else if (m_transform.localEulerAngles.x < -180)
                m_CurAngle.x = m_transform.localEulerAngles.x + 360;
            else m_CurAngle.x = m_transform.localEulerAngles.x;

            if (m_transform.localEulerAngles.y > 180)
                m_CurAngle.y = m_transform.localEulerAngles.y - 360;
            else if (m_transform.localEulerAngles.y < -180)
                m_CurAngle.y = m_transform.localEulerAngles.y + 360;
            else m_CurAngle.y = m_transform.localEulerAngles.y;

            // Each axis moves toward the resting angle by the smaller of the step and the
            // remaining gap, so it never overshoots. Roll is forced to 0.
            if (m_CurAngle.x - m_OrignAngle.x > minValue)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x - Mathf.Min(v, m_CurAngle.x - m_OrignAngle.x), m_transform.localEulerAngles.y, 0);
            }
            if (m_CurAngle.x - m_OrignAngle.x < -minValue)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x + Mathf.Min(v, m_OrignAngle.x - m_CurAngle.x), m_transform.localEulerAngles.y, 0);
            }

            if (m_CurAngle.y - m_OrignAngle.y > minValue)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x, m_transform.localEulerAngles.y - Mathf.Min(v, m_CurAngle.y - m_OrignAngle.y), 0);
            }
            if (m_CurAngle.y - m_OrignAngle.y < -minValue)
            {
                m_transform.localEulerAngles = new Vector3(m_transform.localEulerAngles.x, m_transform.localEulerAngles.y + Mathf.Min(v, m_OrignAngle.y - m_CurAngle.y), 0);
            }

            // Once both axes are within 0.08 degrees, the camera snaps exactly to the resting
            // angle and the return stops.
            if (Mathf.Abs(m_CurAngle.y - m_OrignAngle.y) < minValue && Mathf.Abs(m_CurAngle.x - m_OrignAngle.x) < minValue)
            {
                m_IsBackToNormal = true;
                m_transform.localEulerAngles = m_OrignAngle;
            }
        }
    }

    /// <summary>
    /// 左右平滑移动
    /// </summary>
    void UpdateRLMove()
    {
        if (m_IsCameraMove)
        {
            if (m_TargetPosition == m_LeftPosition)
            {
                // Each frame covers a tenth of the remaining x distance, so the move slows near
                // the target, e.g. a 1.3 gap steps 0.13, then 0.117.
                m_moveper_value.x = Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) / 10;
                m_moveper_value.y = 0;
                m_moveper_value.z = 0;
            }
            else
            {
                m_moveper_value.x = Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) / 10;
                m_moveper_value.y = 0;
                m_moveper_value.z = 0;
            }
            if (m_TargetPosition.x > m_transform.localPosition.x)
            {
                m_transform.localPosition += m_moveper_value;
            }
            else
            {
                m_transform.localPosition -= m_moveper_value;
            }
            // The 0.05 threshold ends the move, because tenth-steps alone would never reach the
            // target exactly.
            if (Mathf.Abs(m_transform.localPosition.x - m_TargetPosition.x) < 0.05f)
                m_IsCameraMove = false;
        }

    }

    private void UpdateExplosion()
    {
        if (m_isExplosion)
        {
            // The sway ends when the turning point or the speed has decayed below its threshold,
            // and the resting angle is restored.
            if (Mathf.Abs(ShakeValue) < 0.25f || Mathf.Abs(m_preValue) < 0.08f)
            {
                m_transform.localEulerAngles = m_OrignAngle;
                m_isExplosion = false;
                return;
            }
            // When the pitch passes the current positive turning point, that point shrinks by
            // m_ShakeFactor and becomes negative, and the speed reverses and shrinks by
            // m_preFactor. The turning points then run 5, -3.5, 2.45 and so on.
            if (shakeRotate.x > 0 && ShakeValue > 0)
            {
                if (shakeRotate.x > ShakeValue)
                {
                    if (ShakeValue > 0)
                    {
                        ShakeValue = Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }
                    else
                    {
                        ShakeValue = -Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }

                    ShakeValue = -1 * Mathf.Abs(ShakeValue);
                    m_preValue = -1 * Mathf.Abs(m_preValue) * m_preFactor;
                }
            }
            else if (shakeRotate.x < 0 && ShakeValue < 0)
            {
                // Mirror case on the negative side: the turning point shrinks and becomes
                // positive, and the speed reverses to positive.
                if (shakeRotate.x < ShakeValue)
                {
                    if (ShakeValue > 0)
                    {
                        ShakeValue = Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }
                    else
                    {
                        ShakeValue = -Mathf.Abs(ShakeValue) * m_ShakeFactor;
                    }

                    ShakeValue = Mathf.Abs(ShakeValue);
                    m_preValue = Mathf.Abs(m_preValue) * m_preFactor;
                }
            }

            // Frame time is capped at 0.008 s, so the pitch step per frame never exceeds
            // m_preValue * 0.8 degrees, however long the frame.
            m_limitTime = Time.deltaTime;
            if (m_limitTime > 0.008f)
            {
                m_limitTime = 0.008f;
            }
            shakeRotate.x = shakeRotate.x + m_preValue * m_limitTime * 100;
            // Pitch above 300 is wrapped to its negative equivalent so the sign tests against the
            // turning points keep working near 0.
            if (shakeRotate.x > 300)
            {
                shakeRotate.x = shakeRotate.x - 360;
            }
            m_transform.localEulerAngles = shakeRotate + shakeBaseRotate;
        }
    }
    private bool m_isExplosion = false;
    private float m_preValue = 0;
    private float m_ShakeFactor = 0.7f;
    private float m_preFactor = 0.7f;
    public float m_recoil;
    private float m_limitTime = 0;
    private Vector3 shakeRotate = Vector3.zero;
    private Vector3 shakeBaseRotate = Vector3.zero;
    private float ShakeValue = 0;
    private bool m_IsLastBullet = false;
    private int RotateDir;
    private float RotateSpeef;
    private float RotateY;
    public void BulletCameraUpdate()
    {
        if (m_IsLastBullet)
        {
            // Spins the bullet camera root around y by RotateSpeef * RotateDir each frame and
            // stops once the yaw passes 6 degrees. With a step of -0.01 that takes about 600
            // frames.
            if (Mathf.Abs(RotateY) > 6)
            {
                return;
            }
            RotateY += RotateSpeef * RotateDir;
            m_bullletCameraRoot.localRotation = Quaternion.Euler(0, RotateY, 0);
        }
    }
}
