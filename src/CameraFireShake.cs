/*
 * Applies firing recoil to the camera transform's local rotation and then eases it back. shake
 * kicks pitch and yaw by random amounts bounded by the current weapon's settings, which InitState
 * loads on the WEAPON_SIGHT_CHANGE message. It also stores a recovery speed. Update waits until a
 * fire interval has passed since the last shot, then rotates back at that speed. It snaps to zero
 * once the angles cross zero or leave the limits. For flame and laser projectile types, Update
 * does no recovery.
 */
using UnityEngine;

public class CameraFireShake : MonoBehaviour
{
    public static CameraFireShake Instance;

    private float maxUp = 5.0f;
    private float maxLr = 5.0f;
    private float fireTime;
    private ProjectileType type;

    private float timeUpAngel = 1.0f;
    private float timeLrAngel = 0.5f;
    private float lastFireTime;
    private float reactTime = 0.3f;

    private bool isback = false;
    private float disX;
    private float disY;

    private Vector3 reactVect = Vector3.zero;

    private float up;
    private float lr;
    private float upValue;
    private float lrValue;
    private Vector3 rotate = Vector3.one;

    private bool isShoot = false;
    
    void Awake()
    {
        Instance = this;
        Messenger.AddListener<GunData>("WEAPON_SIGHT_CHANGE", InitState);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        Messenger.RemoveListener<GunData>("WEAPON_SIGHT_CHANGE", InitState);
    }

    public void InitState(GunData gunData)
    { 
        fireTime = (float)gunData.FireInterval;
        type = (ProjectileType)gunData.WeaponConfig.projectileType;
        reactTime = gunData.WeaponConfig.retractTime;
        maxUp = gunData.WeaponConfig.maxUp;
        maxLr = gunData.WeaponConfig.maxLr;
        timeUpAngel = gunData.WeaponConfig.timeUpAngel;
        timeLrAngel = gunData.WeaponConfig.timeLrAngel;
    }

    void Update()
    {
        if (!isShoot)
        {
            return;
        }
        if (type == ProjectileType.Flame || type == ProjectileType.Laser)
        {
            return;
        }

        // Recovery starts only after a pause longer than the fire interval plus one frame, so
        // sustained fire holds the kick; each shake clears isback again.
        if ((Time.timeSinceLevelLoad - lastFireTime) > fireTime + Time.deltaTime)
        {
            isback = true;
        }
        if (!isback)
        {
            return;
        }
        float vector1, vector2;
        vector1 = transform.localEulerAngles.x;
        vector2 = transform.localEulerAngles.y;
        // Euler angles read back in 0..360, and values above the limit are treated as negative,
        // e.g. 358 becomes -2.
        if (vector1 > maxUp)
        {
            vector1 -= 360;
        }
        if (vector2 > maxLr)
        {
            vector2 -= 360;
        }
        // Moves back by reactVect per second; reactVect has the kick's sign, so subtracting it
        // heads toward zero.
        disX = vector1 - Time.deltaTime * reactVect.x;
        disY = vector2 - Time.deltaTime * reactVect.y;
        transform.localEulerAngles = new Vector3(disX, disY, 0f);
        // Stops and snaps to zero when pitch passes zero or drops below -maxUp, when yaw changes
        // sign, or when yaw leaves ±maxLr.
        if ((disX > 0.0f) || (disX < -maxUp))
        {
            transform.localEulerAngles = Vector3.zero;
            reactVect = Vector3.zero;
            isback = false;
            isShoot = false;
            return;
        }
        else if((vector2 > 0.0f) && (disY < 0.0f))
        {
            transform.localEulerAngles = Vector3.zero;
            reactVect = Vector3.zero;
            isback = false;
            isShoot = false;
            return;
        }
        else if((vector2 < 0.0f) && (disY > 0.0f))
        {
            transform.localEulerAngles = Vector3.zero;
            reactVect = Vector3.zero;
            isback = false;
            isShoot = false;
            return;
        }
        else if ((disY < -maxLr) || (disY > maxLr))
        {
            transform.localEulerAngles = Vector3.zero;
            reactVect = Vector3.zero;
            isback = false;
            isShoot = false;
            return;
        }    
    }

    /// <summary>
    /// time sets the kick strength: 0 does nothing, 1 scales it to 20%, 2 to 50%, and any other
    /// value keeps it full.
    /// </summary>
    public void shake(int time)
    {
        if (time == 0)
        {
            return;
        }
        isShoot = true;
        isback = false;
        
        lastFireTime = Time.timeSinceLevelLoad;
        up = Random.Range(0, timeUpAngel);
        // Shifting the range up by one and back gives a yaw offset between -timeLrAngel and
        // timeLrAngel.
        lr = Random.Range(-timeLrAngel + 1, timeLrAngel + 1) - 1;
        upValue = transform.localEulerAngles.x - up;
        lrValue = transform.localEulerAngles.y + lr;
        if (upValue > maxUp)
        {
            upValue -= 360;
        }
        // Pitch is clamped to -maxUp..0, so the kick tilts only one way.
        if (upValue < -maxUp)
        {
            upValue = -maxUp;
        }
        else if(upValue > 0)
        {
            upValue = 0;
        }
        if (lrValue > maxLr)
        {
            lrValue -= 360;
        }
        if (lrValue < -maxLr)
        {
            lrValue = -maxLr;
        }else if(lrValue < -maxLr)
        {
            lrValue = -maxLr;
        }
        rotate = new Vector3(upValue, lrValue, 0f);
        if (time == 1)
        {
            rotate *= 0.2f;
        }
        else if (time == 2)
        { 
            rotate *= 0.5f;
        }
        transform.localEulerAngles = rotate;
        // Dividing by reactTime makes recovery take about reactTime seconds; e.g. pitch -2 scaled
        // by 0.2 to -0.4 with reactTime 0.3 returns at about 1.33 degrees per second.
        reactVect = rotate/reactTime;
    }
}
