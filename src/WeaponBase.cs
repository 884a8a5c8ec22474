/*
 * Shared gun logic. Initialize copies clip size, fire interval and spread settings from GunData
 * and fills the clip. LinkToOwner parents and shows the weapon. Fire then checks ammo and the busy
 * window, spawns a projectile through ProjectileManager, plays sound and muzzle effects, and
 * decrements the clip. Timing rests on two absolute end times, busy and firing, compared against
 * Time.timeSinceLevelLoad: busy gates Fire, and firing tells SpreadAngle whether shots are
 * consecutive. For the owning agent each shot widens a spread angle; Update shrinks it back to
 * zero and turns it into a crosshair radius on the blackboard, while SpawnProjectile scatters the
 * shot inside a cone of that angle.
 */
using UnityEngine;

[AddComponentMenu( "Weapon/WeaponBase" )]
[RequireComponent( typeof( AudioSource ) )]
public class WeaponBase : MonoBehaviour
{
    /// <summary>
    /// Fire and reload clips come from soundsSetupPlayer when the owner is the controlling agent
    /// and from soundsSetupAI otherwise; reload sounds play only for owners and proxies.
    /// </summary>
    [System.Serializable]
    public class SoundsInfo
    {
        public AudioClip show;
        public AudioClip reload;
        public AudioClip fire;
    }

    public GunData GunAttr;

    public virtual int WeaponID { get; protected set; }

    public virtual int WeaponLv { get; protected set; }

    public SoundsInfo soundsSetupAI = new SoundsInfo();
    public SoundsInfo soundsSetupPlayer = new SoundsInfo();

    /// <summary>
    /// Minimum seconds between shots; Initialize replaces it with GunData.FireInterval, and Fire
    /// uses it to size the busy window.
    /// </summary>
    public float fireTime = 0.12f;

    public GameObject muzzle;
    public ParticleSystem shells;
    /// <summary>
    /// Muzzle local x scale captured in Initialize; each shot rescales the muzzle to between 0.95
    /// and 1.1 times this value.
    /// </summary>
    protected float MuzzleStdScale;

    protected ProjectileType ProjType = ProjectileType.Bullet;

    protected Agent Owner { get; private set; }

    protected Transform shotTransform;
    public Transform ShotTransform { get { return shotTransform; } }

    protected AudioSource Audio { get; set; }

    private float dispersionModif = 1.1f;
    public float Dispersion
    {
        get { return dispersionModif; }
    }
    public float FireTime
    {
        get { return fireTime; }
    }

    /// <summary>
    /// Flash duration after a shot (Initialize sets it to 0.8 × fireTime), while splashTime is the
    /// countdown that Update decrements to hide the muzzle.
    /// </summary>
    protected float defaultSplashTime = 0.1f;
    protected float splashTime = 0.08f;

    /// <summary>
    /// Seconds a reload keeps the weapon busy, read from curAttr.reloadSpeed in LinkToOwner.
    /// </summary>
    protected float timeReload = 0.0f;
    protected float tdimeSwitch = 0.0f;

    private float showRaius = 1.0f;
    private float precision = 1.0f;
    private float timesSpreadAgle = 0.05f;
    /// <summary>
    /// Degrees per second that Update removes from the spread; each shot recomputes it as spread /
    /// retractTime so the spread returns to zero retractTime seconds later.
    /// </summary>
    private float timesRetractAgle = 0.05f;
    /// <summary>
    /// Current spread angle in degrees; Initialize resets it to 0, SpreadAngle grows it, Update
    /// shrinks it, and SpawnProjectile draws the deviation from it.
    /// </summary>
    private float showSpeadAgle = 45.0f;

    //初始角度偏移参数--射击时偏离视角的夹角
    private float maxAngleParam = 1.2f;
    /// <summary>
    /// Upper bound for the spread angle, computed in Initialize from maxAngleParam and precision.
    /// </summary>
    private float maxSpreadAgle = 0;
    //收缩时间
    private float retractTime = 0.3f;
    //非收缩状态下准星与偏离的对应关系
    private float ridiusParam = 2.0f;
    private int shootTimes = 0;

    #region projectile init settings
    public int MaxAmmoInClip
    {
        get { return maxAmmoInClipRecomputed; }
    }
    protected int ammoInClip = 20;
    public int MaxAmmoInWeapon
    {
        get { return MaxAmmoRecomputed; }
    }
    protected int ammoInWeapon = int.MaxValue;
    protected int bulletIndex = 0;

    private int maxAmmoInClipRecomputed = 20;
    private int MaxAmmoRecomputed = 200;

    protected Projectile.InitSettings InitProjSettings;
    #endregion

    #region weapon state impart
    public int ClipAmmo
    {
        get { return ammoInClip; }
        protected set { ammoInClip = Mathf.Clamp(value, 0, MaxAmmoInClip); }
    }
    public int WeaponAmmo
    {
        get { return ammoInWeapon; }
        protected set { ammoInWeapon = Mathf.Clamp(value, 0, MaxAmmoInWeapon); }
    }

    /// <summary>
    /// Both hold absolute end times in Time.timeSinceLevelLoad seconds, not durations.
    /// </summary>
    private float busy = 0f;
    private float firing = 0f;
    #endregion

    public bool IsProxy { get { return Owner.IsProxy; } }

    public bool IsOutOfAmmo
    {
        get { return ammoInClip == 0 && ammoInWeapon == 0; }
    }

    public bool HasAnyAmmo
    {
        get { return ClipAmmo + WeaponAmmo > 0; }
    }

    public bool IsFullyLoaded
    {
        get { return ClipAmmo == MaxAmmoInClip; }
    }

    public bool IsFullAuto { get; set; }

    public virtual GunData WeaponData { get { return InitProjSettings.gunData; } }

    public bool IsBusy() { return busy > Time.timeSinceLevelLoad; }
    public bool IsFiring() { return firing > Time.timeSinceLevelLoad; }
    /// <summary>
    /// Max keeps a longer existing window: at time 10 with busy at 12, SetBusy(1) leaves busy at
    /// 12.
    /// </summary>
    public void SetBusy(float busyTime) { busy = Mathf.Max(Time.timeSinceLevelLoad + busyTime, busy); }
    public void SetFiring(float time) { firing = Mathf.Max(Time.timeSinceLevelLoad + time, firing); }

    public virtual bool PreparedForFire { get { return true; } }

    public virtual void PrepareForFire(bool Prepare)
    {

    }

    /// <summary>
    /// Sets Owner, Audio and InitProjSettings, which Fire, Reload and Update depend on; the Shoot
    /// child found here is the default fire origin.
    /// </summary>
    public virtual void Initialize(Agent agent, GunData gunData)
    {
        Owner = agent;
        Audio = GetComponent<AudioSource>();
        shotTransform = transform.FindChild("Shoot");
        IsFullAuto = true;

        #region init projectile settings
        InitProjSettings = new Projectile.InitSettings();
        InitProjSettings.gunData = gunData;
        InitProjSettings.Impulse = 1900.0f; //default value
        InitProjSettings.agent = Owner;
        InitProjSettings.ignoreTransform = Owner.Transform;

        //武器id
        WeaponID = gunData.WeaponConfig.id;
        WeaponLv = gunData.Level;
        //projectile type
        ProjType = (ProjectileType)gunData.WeaponConfig.projectileType;
        //子弹总数
        MaxAmmoRecomputed = int.MaxValue;
        //弹夹最大子弹数
        maxAmmoInClipRecomputed = (int)gunData.MaxAmmoInClip;
        //当前弹夹子弹数
        ClipAmmo = (int)gunData.MaxAmmoInClip;
        //开火最小间隔
        fireTime = InitProjSettings.gunData.FireInterval;
        // A 0.1 s interval gives a 0.08 s muzzle flash.
        defaultSplashTime = fireTime * 0.8f;

        //初始化偏移角度为0
        showSpeadAgle = 0;
        //初始角度
        maxAngleParam = gunData.WeaponConfig.maxAngleParam;
        //当前武器精度
        precision = gunData.WeaponConfig.precision;
        //最大散射角度
        maxSpreadAgle = maxAngleParam * (100 - precision) / 100;
        //弹散射角度增量
        timesSpreadAgle = gunData.WeaponConfig.timesSpreadAgle;
        retractTime = gunData.WeaponConfig.retractTime;
        ridiusParam = gunData.WeaponConfig.ridiusParam;
        //precache
        if (null != ProjectileManager.Instance)
        {
            // Warms the pool with five projectiles of this type, only when a manager exists.
            ProjectileManager.Instance.PreCacheProjectile(ProjType, 5);
        }
        if (ProjType == ProjectileType.Laser || ProjType == ProjectileType.Flame)
        {
            IsFullAuto = true;
            gunData.isAutoFull = true;
        }
        if (null != muzzle)
        {
            MuzzleStdScale = muzzle.transform.localScale.x;
        }
        #endregion
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// 连接所有者
    /// </summary>
    /// <param name="owner"></param>
    public virtual void LinkToOwner(Agent owner, Transform linkTo)
    {
        #region 面板数据初始化，连接所有者
        // Reads the gunData stored by Initialize, so this must be called after it.
        timeReload = InitProjSettings.gunData.curAttr.reloadSpeed;
        this.transform.parent = linkTo;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        ShowWeapon(true);
        #endregion
    }

    public virtual void Fire(Vector3 dir, Vector3 desiredTargetPos)
    {
        Fire(shotTransform.position, dir, desiredTargetPos);
    }

    public virtual void Fire(Vector3 fromPos, Vector3 direction, Vector3 desiredTargetPos)
    {
        // Proxy copies skip the clip and busy checks and fire whenever told to.
        if (!IsProxy)
        {
            if (this.ClipAmmo == 0 || this.IsBusy() == true)
            {
                return;
            }
        }

        bulletIndex++;
        // The index wraps to 0 after 9999, and 0 also counts as a buff shot.
        bulletIndex %= 10000;

        int stepSize = (int)InitProjSettings.gunData.curAttr.buffStepSize;
        // Every stepSize-th bullet carries curAttr.buffId and the rest carry 0; with stepSize 3,
        // bullets 3, 6 and 9 get the buff. A stepSize of 0 makes this modulo throw
        // DivideByZeroException.
        if (bulletIndex % stepSize == 0)
        {
            InitProjSettings.BuffId = (int)InitProjSettings.gunData.curAttr.buffId;
        }
        else
        {
            InitProjSettings.BuffId = 0;
        }

        #region sounds and muzzel effect
        PlaySoundFire();

        SpawnProjectile(fromPos, direction, desiredTargetPos);

        if (null != muzzle)
        {
            float scale = UnityEngine.Random.Range(0.95f, 1.1f);
            muzzle.transform.localScale = new Vector3(scale, scale, scale) * MuzzleStdScale;
            muzzle.transform.localEulerAngles = new Vector3(muzzle.transform.localEulerAngles.x,
                muzzle.transform.localEulerAngles.y, Random.Range(0, 50));
            muzzle.SetActive(true);
        }
        
        // Restarts the countdown that Update uses to hide the muzzle flash.
        splashTime = defaultSplashTime;
        if ((null != shells))
        {
            shells.Play();
        }
        #endregion

        #region ammo and busy state sets
        ammoInClip--;
        // Mirrors the clip count and capacity into the shared gunData after each shot.
        InitProjSettings.gunData.AmmoInClip = ammoInClip;
        InitProjSettings.gunData.MaxAmmoInClip = MaxAmmoInClip;
        
        // Runs before SetFiring below, so SpreadAngle still compares against the previous shot's
        // firing time.
        if (this.Owner.IsOwner == true)
        {
            //散射角度增加
            SpreadAngle();
        }
        #endregion

        //记录射击的时间(用于连续射击时计算准星随时间的收缩)
        //连续射击不会收缩准星，停顿射击时开始计算收缩时间
        float DeltaTime = Time.timeSinceLevelLoad - this.busy > this.fireTime ?
            0 : Time.timeSinceLevelLoad - this.busy;
        // Keeps a steady cadence: a shot arriving within one interval after the busy window ended
        // shortens the next window by that delay. With fireTime 0.12, busy ending at 10.00 and a
        // shot at 10.05, busy becomes 10.12; a longer gap makes DeltaTime 0.
        float fLastTime = fireTime - DeltaTime;
        this.SetBusy(fLastTime);
        this.SetFiring(fLastTime);

        if (null != GameZone.Instance && this.Owner.IsOwner == true)
        {
            //向敌人发送他们被攻击了的事实,可能的攻击者范围为10m
            GameZone.Instance.SendFactToEnemies(Owner, Owner, EventTypes.EnemyFire, 30.0f, 10.0f);
        }
    }

    protected virtual void SpawnProjectile(Vector3 fromPos, Vector3 direction, Vector3 desiredTargetPos)
    {
        float fModifyAngle = Dispersion;
        // The deviation is a uniform random angle up to the current spread, which only grows
        // through SpreadAngle, called by Fire for the owner alone.
        fModifyAngle = Random.Range(0.0f, showSpeadAgle);

        //真实方向给出偏移值
        direction = UnGfx.RandomVectorInsideCone(direction, fModifyAngle);
        InitProjSettings.agent = Owner;
        InitProjSettings.ignoreTransform = Owner.Transform;

        ProjectileManager.Instance.SpawnProjectile(ProjType, fromPos, direction, InitProjSettings);
    }

    protected virtual void PlaySoundFire()
    {
        // The EnableSound console variable, defaulting to true, mutes fire sounds when false.
        if (CVar.GetSafeCvar("EnableSound", true).Boolean == false)
        {
            return;
        }

        AudioClip clip = Owner.IsOwner ? soundsSetupPlayer.fire : soundsSetupAI.fire;

        // A clip that is still playing is stopped and restarted, so rapid shots each replay the
        // fire sound from its start.
        if (this.Audio.isPlaying == true)
        {
            this.Audio.Stop();

            if (this.Audio.clip != clip)
            {
                this.Audio.clip = clip;
            }

            this.Audio.Play();
        }
        else
        {
            this.Audio.clip = clip;

            this.Audio.Play();
        }
    }

    public virtual void Reload()
    {
        if (Owner.IsOwner)
        {
            if (null != soundsSetupPlayer.reload)
            {
                Owner.SoundPlay(soundsSetupPlayer.reload);
            }
        }
        else if (Owner.IsProxy)
        {
            if (null != soundsSetupAI.reload)
            {
                Owner.SoundPlay(soundsSetupAI.reload);
            }
        }

        // A reserve capacity of -1 refills the clip without drawing from ammoInWeapon.
        if (this.MaxAmmoInWeapon == -1)
        {
            ammoInClip = this.MaxAmmoInClip;
        }
        else
        {
            if (this.ammoInWeapon > 0)
            {
                // With a 30-round clip holding 10, needed is 20: a reserve of 15 gives clip 25 and
                // reserve 0, and a reserve of 50 gives clip 30 and reserve 30. An empty reserve
                // leaves the clip unchanged.
                int needed = this.MaxAmmoInClip - this.ammoInClip;

                if (this.ammoInWeapon < needed)
                {
                    ammoInClip += this.ammoInWeapon;

                    this.ammoInWeapon = 0;
                }
                else
                {
                    ammoInClip = this.MaxAmmoInClip;

                    this.ammoInWeapon -= needed;
                }
            }
        }

        InitProjSettings.gunData.AmmoInClip = ammoInClip;
        InitProjSettings.gunData.MaxAmmoInClip = MaxAmmoInClip;

        // The weapon stays busy for timeReload seconds, so non-proxy Fire calls are ignored until
        // the reload ends; the blackboard receives the same end time.
        Owner.BlackBoard.ReloadEndTime = Time.timeSinceLevelLoad + timeReload;
        SetBusy(timeReload);
    }

    public void SetAmmo(int ammoInClip, int ammoInWeapon)
    {
        // Writes the fields directly, bypassing the clamps in ClipAmmo and WeaponAmmo.
        this.ammoInClip = ammoInClip;
        this.ammoInWeapon = ammoInWeapon;
    }

    public void SetDamage(int damage)
    {
        // Changes curAttr on the weapon's gunData, which every later shot hands to the projectile.
        InitProjSettings.gunData.curAttr.firePower = damage;
    }

    public void ShowWeapon(bool show)
    {
        gameObject.SetActive(show);
        this.Audio.clip = null;
        if (muzzle)
        {
            muzzle.SetActive(false);
        }
    }

    protected virtual void Update()
    {
        // auto-hide muzzle flash
        splashTime -= Time.deltaTime;
        if (splashTime <= 0 && muzzle && muzzle.activeSelf)
        {
            // After hiding the flash, the countdown restarts at 0.05 to 0.10 s; the next Fire
            // overwrites it with defaultSplashTime.
            splashTime = Random.Range(0.03f, 0.08f) + 0.02f;
            muzzle.SetActive(false);
        }

        // Nothing below runs until Initialize has set Owner.
        if (Owner == null)
            return;

        if (true == Owner.IsOwner)
        {
            //显示偏离范围(准心切换显示)
            if (showSpeadAgle > 0)
            {
                // Shrinks by timesRetractAgle degrees per second and reaches 0 retractTime seconds
                // after the last shot.
                showSpeadAgle -= Time.deltaTime * timesRetractAgle;
                if (showSpeadAgle <= 0)
                {
                    showSpeadAgle = 0;
                }
                // The radius is ridiusParam × tan(spread): with ridiusParam 2 and a 45 degree
                // spread it is 2, and at 0 degrees it is 0.
                this.showRaius = this.ridiusParam * Mathf.Tan(Mathf.Deg2Rad * this.showSpeadAgle);
                Owner.BlackBoard.radiusDistant = this.showRaius;
            }
            else
            {
                //准心恢复标准比例时的距离
                showRaius = 0;
                Owner.BlackBoard.radiusDistant = 0;
            }
        }
    }
    /// <summary>
    /// 散射
    /// 射击，散射增加
    /// </summary>
    public void SpreadAngle()
    {
        //shootTimes 描述连续射击的时间
        if (Time.timeSinceLevelLoad - this.firing <= this.fireTime + Time.deltaTime)
        {
            // A shot counts as consecutive when it lands within one interval plus one frame after
            // the previous firing window ended; any longer gap resets the count to 0.
            shootTimes++;
        }
        else
        {
            shootTimes = 0;
        }
        if (shootTimes <= 2)
        {
            // The first shot after a pause leaves the spread unchanged and only resets the
            // retraction rate below.
            if (shootTimes == 0)
            {
            }
            else if (shootTimes == 1)
            {
                // The second shot gives (spread + increment) × 0.2, the third × 0.5, and later
                // shots add the full increment. With increment 2 from 0, ignoring retraction, the
                // values run 0.4, then 1.2, then 3.2, each clamped to maxSpreadAgle.
                showSpeadAgle = showSpeadAgle + timesSpreadAgle;
                showSpeadAgle = showSpeadAgle * 0.2f;
                //散射角度限值
                if (showSpeadAgle > this.maxSpreadAgle)
                {
                    showSpeadAgle = this.maxSpreadAgle;
                }

                //射击瞬间的效果
                if (null != CameraFireShake.Instance)
                {
                    // shake receives the consecutive shot count.
                    CameraFireShake.Instance.shake(shootTimes);
                }
            }
            else
            {
                showSpeadAgle = showSpeadAgle + timesSpreadAgle;
                showSpeadAgle = showSpeadAgle * 0.5f;
                //散射角度限值
                if (showSpeadAgle > this.maxSpreadAgle)
                {
                    showSpeadAgle = this.maxSpreadAgle;
                }

                //射击瞬间的效果
                if (null != CameraFireShake.Instance)
                {
                    CameraFireShake.Instance.shake(shootTimes);
                }
            }
            // Recomputed so that Update's retraction always takes retractTime seconds from the new
            // spread.
            timesRetractAgle = this.showSpeadAgle / this.retractTime;
        }
        else
        {
            showSpeadAgle = showSpeadAgle + timesSpreadAgle;
            //散射角度限值
            if (showSpeadAgle > this.maxSpreadAgle)
            {
                showSpeadAgle = this.maxSpreadAgle;
            }

            //射击瞬间的效果
            if (null != CameraFireShake.Instance)
            {
                CameraFireShake.Instance.shake(shootTimes);
            }
            timesRetractAgle = this.showSpeadAgle / this.retractTime;
        }
    }
}
