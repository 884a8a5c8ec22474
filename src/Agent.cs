/*
 * Gives Unity characters shared combat, AI and presentation plumbing, with subclasses supplying
 * life, visibility, ragdoll and sound specifics through the abstract members. Initialize caches
 * sibling components and builds the Memory, WorldState and GOAPManager, and it must run before
 * UpdateAgent, which advances the blackboard, goals and memory in a fixed order. Hits arrive
 * through OnProjectileHit or OnExplosionHit, are turned into a damage number and passed to
 * TakeDamage, which picks Injure or Die. Those queue actions on the BlackBoard and broadcast
 * messages. Realive restores health and blocks all damage until its timer callback clears
 * BlackBoard.bRealiving and puts the original materials back.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LuaInterface;

[RequireComponent(typeof(AudioSource))]
public abstract partial class Agent : MonoBehaviour ,IHitZoneOwner{
    /// <summary>
    /// Handle returned by Timer.Instance.Add in Realive; kept so a second Realive or OnDisable can
    /// remove a pending callback before it restores materials.
    /// </summary>
    private object realiveTimer;

    public AgentBlackBoard BlackBoard = new AgentBlackBoard();

    public EAgentType AgentType;
    public TeamType Team = TeamType.Good;

    public Transform TransformEye;
    public Transform TransformTarget;
    public Transform TransformStomach;

    public GameObject RagdollRoot;
    public Rigidbody RigidBodyForce;
    public Collider[] Colliders;
    public List<Material> CurMaterials = new List<Material>();
    public Material RealiveMaterial;

    public bool debugAnims;
    public bool debugGOAP;


    public abstract bool IsAlive{ get; }

    public abstract bool IsVisible { get; }

    public abstract Vector3 ChestPosition { get; }

    public abstract bool IsFriend (Agent target);

    public abstract Transform GetTransformTarget ();

    public abstract void TransMoveDirection (ref Vector3 dir);

    public abstract void SoundPlay (AudioClip clip);

    public abstract void EnableCollisions (bool isActive);

    public abstract void EnableRagdoll (bool enable);

    public abstract void Activate ();

    /// <summary>
    /// Clip pools per event kind; each defaults to an empty array, so the getters below can test
    /// Length without a null check.
    /// </summary>
    [System.Serializable]
    public class SoundInfo
    {
        public AudioClip[] Steps = new AudioClip[] { };
        public AudioClip[] StepsMetal = new AudioClip[] { };
        public AudioClip[] StepsWater = new AudioClip[] { };
        public AudioClip[] Injuries = new AudioClip[] { };
        public AudioClip[] Deaths = new AudioClip[] { };

        public AudioClip[] Throw = new AudioClip[] { };
        public AudioClip[] Use = new AudioClip[] { };
        public AudioClip[] Heal = new AudioClip[] { };
        public AudioClip[] Melee = new AudioClip[] { };

        public AudioClip[] Knockdown = new AudioClip[] { };
        public AudioClip[] InjuriesPlayer = new AudioClip[] { };
        public AudioClip[] DeathPlayer = new AudioClip[] { };

        public AudioClip[] HeartBeat = new AudioClip[] { };
    }

    public SoundInfo SoundSetup = new SoundInfo();

    /// <summary>
    /// Like every clip getter below, returns null for an empty pool, or else a uniformly random
    /// element; the integer Random.Range excludes its upper bound, so the index stays within
    /// 0..Length-1.
    /// </summary>
    public AudioClip InjuriesSound
    {
        get
        {
            if (SoundSetup.Injuries.Length == 0)
            {
                return null;
            }

            return SoundSetup.Injuries[UnityEngine.Random.Range(0, SoundSetup.Injuries.Length)];
        }
    }

    public AudioClip StepSound
    {
        get
        {
            if (SoundSetup.Steps.Length == 0)
            {
                return null;
            }

            return SoundSetup.Steps[UnityEngine.Random.Range(0, SoundSetup.Steps.Length)];
        }
    }

    public AudioClip StepMetalSound
    {
        get
        {
            if (SoundSetup.StepsMetal.Length == 0)
            {
                return null;
            }

            return SoundSetup.StepsMetal[UnityEngine.Random.Range(0, SoundSetup.StepsMetal.Length)];
        }
    }

    public AudioClip StepWaterSound
    {
        get
        {
            if (SoundSetup.StepsWater.Length == 0)
            {
                return null;
            }

            return SoundSetup.StepsWater[UnityEngine.Random.Range(0, SoundSetup.StepsWater.Length)];
        }
    }

    public AudioClip InjuriesPlayer
    {
        get
        {
            if (SoundSetup.InjuriesPlayer.Length == 0)
            {
                return null;
            }

            return SoundSetup.InjuriesPlayer[UnityEngine.Random.Range(0, SoundSetup.InjuriesPlayer.Length)];
        }
    }

    public AudioClip DeathPlayerSound
    {
        get
        {
            if (SoundSetup.DeathPlayer.Length == 0)
            {
                return null;
            }

            return SoundSetup.DeathPlayer[UnityEngine.Random.Range(0, SoundSetup.DeathPlayer.Length)];
        }
    }

    public AudioClip HeartBeatSound
    {
        get
        {
            if (SoundSetup.HeartBeat.Length == 0)
            {
                return null;
            }

            return SoundSetup.HeartBeat[UnityEngine.Random.Range(0, SoundSetup.HeartBeat.Length)];
        }
    }

    public AudioClip DeathSound
    {
        get
        {
            if (SoundSetup.Deaths.Length == 0)
            {
                return null;
            }

            return SoundSetup.Deaths[UnityEngine.Random.Range(0, SoundSetup.Deaths.Length)];
        }
    }


    /// <summary>
    /// Serialized but hidden from the inspector, so it can only be set from code or from existing
    /// serialized data.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    public string DeathFX;

    /// <summary>
    /// Local-space size of the target box before scaling; BoundsSize and BoundCenter scale it by
    /// lossyScale.x.
    /// </summary>
    [UnityEngine.SerializeField]
    private Vector3 BoundsSizes = new Vector3(0.82f,1.86f,0.5f);

    /// <summary>
    /// Local-space offset of the box; BoundCenter rotates it by the transform and adds half the box
    /// height, so a zero value puts the box bottom at the pivot.
    /// </summary>
    [UnityEngine.SerializeField]
    private Vector3 BoundsCenter = Vector3.zero;

    public bool IsOwner { get; set; }
    public bool IsProxy { get; set; }

    public Transform Transform { get; private set; }
    public Transform CameraFPPNode { get; set; }

    public GameObject GameObject { get; private set; }

    public AudioSource Audio { get; private set; }
    public Animation Animation { get; private set; }
    public NavMeshAgent NavMeshAgent { get; private set; }
    public NavMeshObstacle NavMeshObstacle { get; private set; }

    public Vector3 Position { get { return Transform.position; } }
    public Vector3 Forward { get { return Transform.forward; } }
    public Vector3 Right { get { return Transform.right; } }
    public Vector3 EyePosition { get { return TransformEye.position; } }

    /// <summary>
    /// Returns 0 during the stagnant window after an injury, else 1. With LastInjuryTime 10 and
    /// InjureStagnantTime 0.5, a read at 10.3 returns 0 and a read at 10.5 returns 1.
    /// </summary>
    public float RunSpeedModifier {
        get {
            if (BlackBoard != null) {
                if ((Time.timeSinceLevelLoad < BlackBoard.LastInjuryTime + BlackBoard.InjureStagnantTime)) {
                    return 0f;
                }
            }
            return 1f;
        }
    }
    public WorldState WorldState { get; private set; }
    public Memory Memory { get; private set; }
    public virtual float HealthPercent {
        get {
            return 1f;
        }
    }



    public ComponentWeapons WeaponComponent { get; protected set; }
    public ComponentSensors SensorsComponent {get;set;}
    protected GOAPManager GoalManager;
    public ComponentPlayer PlayerComponent { get; private set; }

    public AnimSet AnimSet { get; protected set; }

    public CameraBehaviour CameraBehaviour { get; private set; }

    protected string dominantAnimName;
    protected float dominantAnimTimer;
    protected bool dominantAnimSampled;

    public static float AgentUpdateTime = 0.001f;
    /// <summary>
    /// float.MaxValue stands for "unknown" when the agent is missing, disabled or still computing a
    /// path, so callers comparing against a stop distance never treat that case as arrival.
    /// </summary>
    public float RemainingDistance {
        get {
            if (NavMeshAgent && !NavMeshAgent.pathPending && NavMeshAgent.enabled)
                return NavMeshAgent.remainingDistance;
            return float.MaxValue;
        }
    }

    public virtual void EnableSkinnerMesh(bool isTPS){}



    /// <summary>
    /// The timer and the sampled flag reset only when the name actually changes, so calling this
    /// every frame with the same name does not restart the timing.
    /// </summary>
    public virtual void SetDominantAnimName (string name) 
    {
        if (dominantAnimName != name) {
            dominantAnimName = name;
            dominantAnimTimer = 0f;
            dominantAnimSampled = false;
        }
    }

    /// <summary>
    /// Samples every Animation component on this GameObject, not only the cached Animation
    /// property.
    /// </summary>
    public virtual void SampleAnimations () 
    {
        foreach (Animation anim in GameObject.GetComponents<Animation>()) {
            anim.Sample();
        }
    }

    /// <summary>
    /// Requires a current weapon with WeaponComponent present; a ClipAmmo of exactly 0 blocks
    /// firing, while any other value, including negatives, allows it.
    /// </summary>
    public bool CanFire()
    {
        if (!IsAlive || BlackBoard.BusyAction)
        {
            return false;
        }

        if (WeaponComponent.GetCurrentWeapon().ClipAmmo == 0)
        {
            return false;
        }


        return true;
    }

    public bool CanSprint()
    {
        if(!IsAlive)
        {
            return false;
        }

        if (BlackBoard.BusyAction)
        {
            return false;
        }

        return true;
    }

    

    /// <summary>
    /// Unlike CanSprint, this also refuses while rolling or sprinting.
    /// </summary>
    public bool CanMelee()
    {
        if (!IsAlive)
        {
            return false;
        }

        if (BlackBoard.BusyAction)
        {
            return false;
        }

        if(BlackBoard.MotionType == MotionEnumType.Roll)
        {
            return false;
        }
        if(BlackBoard.MotionType == MotionEnumType.Sprint)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Slots are indexed by the GOAPActionType value, so every action type cast to int must be
    /// below 27; an unfilled slot returns null from GetAction.
    /// </summary>
    protected GOAPAction[] actions = new GOAPAction[27];
    public GOAPAction GetAction(GOAPActionType type)
    {
        return actions[(int)type];
    }

    /// <summary>
    /// Adding the same type twice replaces the earlier action in its slot.
    /// </summary>
    public void AddGOAPAction(GOAPActionType type)
    {
        actions[(int)type] = GOAPActionFactory.CreateAction(this,type);
    }

    /// <summary>
    /// GoalManager is created in Initialize, so this and InitializeGOAP must not be called before
    /// it; GetGOAPGoal alone tolerates a missing manager.
    /// </summary>
    public void AddGOAPGoal(GOAPGoalType goal)
    {
        GoalManager.AddGoal(goal);
    }

    public GOAPGoal GetGOAPGoal(GOAPGoalType goal)
    {
        if(GoalManager == null)
        {
            return null;
        }
        return GoalManager.GetGoal(goal);
    }

    public void InitializeGOAP()
    {
        GoalManager.Initialize();
    }

    /// <summary>
    /// The order matters: the blackboard updates first so goal selection sees fresh state, and
    /// goals are re-evaluated only while no busy action runs. PostUpdate runs after memory. Start
    /// is set true whenever no goal is active after this pass.
    /// </summary>
    protected void UpdateAgent()
    {
        if (BlackBoard.DontUpdate)
        {
            return;
        }
        BlackBoard.Update();

        if(!BlackBoard.BusyAction)
        {
            GoalManager.UpdateCurrentGoal();
            GoalManager.ManageGoals();
        }

        Memory.Update();
        BlackBoard.PostUpdate();
        WorldState.SetProperty(PropertyKey.Start, GoalManager.CurrentGoal == null);
    }



    /// <summary>
    /// Must run before UpdateAgent, the GOAP calls or Realive, since they use the objects created
    /// here.
    /// </summary>
    protected void Initialize()
    {
        Memory = new Memory();
        this.Transform = transform;
        this.GameObject = gameObject;
        this.Audio = transform.GetComponent<AudioSource>();
        this.Animation = this.GetComponent<Animation>();
        this.NavMeshAgent = this.GetComponent<NavMeshAgent>();
        this.NavMeshObstacle = this.GetComponent<NavMeshObstacle>();

        this.WeaponComponent = this.GetComponent<ComponentWeapons>();
        this.SensorsComponent = this.GetComponent<ComponentSensors>();
        this.PlayerComponent = this.GetComponent<ComponentPlayer>();

        this.CameraBehaviour = this.GetComponent<CameraBehaviour>();

        // When a NavMeshAgent exists, a NavMeshObstacle is assumed too; the agent starts disabled
        // and the obstacle enabled, and the agent does not drive rotation.
        if (NavMeshAgent != null)
        {
            NavMeshAgent.updateRotation = false;
            NavMeshAgent.enabled = false;
            NavMeshObstacle.enabled = true;
        }
        bodySkinnerMeshs = this.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (bodySkinnerMeshs != null && bodySkinnerMeshs.Length > 0)
        {

            // Reading Renderer.material gives each renderer its own instance; CurMaterials is
            // index-aligned with bodySkinnerMeshs so the Realive callback can restore material i
            // to renderer i.
            CurMaterials.Clear();

            for (int i = 0; i < bodySkinnerMeshs.Length; i++)
            {
                CurMaterials.Add(bodySkinnerMeshs[i].material);
            }

            var shader = Shader.Find("TFire/Diffuse Rim");

            // One shared red rim material, textured with the first mesh's main texture, is put on
            // every body mesh during the Realive window.
            RealiveMaterial = new Material(shader);
            RealiveMaterial.mainTexture = bodySkinnerMeshs[0].material.mainTexture;
            RealiveMaterial.SetColor("_RimColor", new Color32(255, 0, 0, 8));
        }

        this.BlackBoard.Owner = this;
        this.BlackBoard.GameObject = this.GameObject;

        this.WorldState = new WorldState();
        this.GoalManager = new GOAPManager(this);
    }

    protected SkinnedMeshRenderer[] bodySkinnerMeshs;


    /// <summary>
    /// Sets health to BaseSetup.MaxHealth even when the object is inactive, but sends Activate and
    /// the realive broadcast only when it is active.
    /// </summary>
    public void Realive()
    {
        BlackBoard.Health = BlackBoard.BaseSetup.MaxHealth;
        if (GameObject.activeSelf)
        {
            GameObject.SendMessage("Activate");
            Messenger.Broadcast<Agent>("MSG_PLAYER_REALIVE", this);
        }

        if(bodySkinnerMeshs != null)
        {
            for (int i = 0; i < bodySkinnerMeshs.Length; i++)
            {
                bodySkinnerMeshs[i].material = RealiveMaterial;
            }
        }

        // While this flag is set, OnProjectileHit, OnExplosionHit and TakeDamage return early, so
        // the agent takes no damage.
        BlackBoard.bRealiving = true;

        // Removing a pending timer first makes repeated calls restart the window instead of
        // letting an earlier callback end it early.
        if(realiveTimer != null)
        {
            Timer.Instance.Remove(realiveTimer);
            realiveTimer = null;
        }

        // When the timer fires, the callback restores the materials and clears the damage-immunity
        // flag.
        realiveTimer = Timer.Instance.Add(3f, 1, () => {

            if(bodySkinnerMeshs != null)
            {
                for (int i = 0; i < bodySkinnerMeshs.Length; i++)
                {
                    bodySkinnerMeshs[i].material = CurMaterials[i];
                }
            }

            BlackBoard.bRealiving = false;
        });

        
    }

    public int GetID()
    {
        return 0;
    }


    /// <summary>
    /// Removes a pending realive callback so it cannot run against a disabled agent; Timer.Instance
    /// is checked because it may already be gone during teardown.
    /// </summary>
    public virtual void OnDisable()
    {
        if(realiveTimer != null && Timer.Instance != null)
        {
            Timer.Instance.Remove(realiveTimer);
            realiveTimer = null;
        }
    }

    public virtual void UnInitialize()
    {}

    /// <summary>
    /// Subclasses hook teardown through UnInitialize rather than overriding OnDestroy.
    /// </summary>
    protected virtual void OnDestroy()
    {
        UnInitialize();
    }

    /// <summary>
    /// World-space center of the target box: rotated and scaled offset, plus half the scaled
    /// height, plus position. With the default sizes, a zero offset and scale 1, the center sits
    /// 0.93 above the pivot.
    /// </summary>
    public Vector3 BoundCenter
    {
        get
        {
          return transform.rotation * BoundsCenter * transform.lossyScale.x + Vector3.up * BoundsSize.y / 2f + transform.position;
        }
    }

    // The size of the target box in world space.
    public Vector3 BoundsSize
    {
        // Uses only the x component of lossyScale, so non-uniform scaling does not change the box
        // proportions.
        get {
          return transform.lossyScale.x * BoundsSizes;
        }
         
    }

    /// <summary>
    /// Draws the twelve edges of the oriented box from BoundCenter and BoundsSize: the four corners
    /// on the left face, the four on the right face, then the lines joining them.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;//set the color of gizmos
        Vector3 center= BoundCenter;//center point in world

        Vector3 capsBottom = center - transform.right*BoundsSize.x / 2f + transform.forward * BoundsSize.z / 2f - transform.up * BoundsSize.y / 2f;
        Vector3 capsBottom1 = center - transform.right * BoundsSize.x / 2f - transform.forward * BoundsSize.z / 2f - transform.up * BoundsSize.y / 2f;
        Vector3 capsBottom2 = center- transform.right * BoundsSize.x / 2f + transform.forward * BoundsSize.z / 2f + transform.up * BoundsSize.y / 2f;
        Vector3 capsBottom3 = center - transform.right * BoundsSize.x / 2f - transform.forward * BoundsSize.z / 2f + transform.up * BoundsSize.y / 2f;

        Vector3 capsBottom4 = center + transform.right * BoundsSize.x / 2f + transform.forward * BoundsSize.z / 2f - transform.up * BoundsSize.y / 2f;
        Vector3 capsBottom5 = center + transform.right * BoundsSize.x / 2f - transform.forward * BoundsSize.z / 2f - transform.up * BoundsSize.y / 2f;
        Vector3 capsBottom6 = center + transform.right * BoundsSize.x / 2f + transform.forward * BoundsSize.z / 2f + transform.up * BoundsSize.y / 2f;
        Vector3 capsBottom7 = center + transform.right * BoundsSize.x / 2f - transform.forward * BoundsSize.z / 2f + transform.up * BoundsSize.y / 2f;

        Gizmos.DrawLine(capsBottom, capsBottom1);
        Gizmos.DrawLine(capsBottom1, capsBottom3);
        Gizmos.DrawLine(capsBottom3, capsBottom2);
        Gizmos.DrawLine(capsBottom2, capsBottom);

        Gizmos.DrawLine(capsBottom, capsBottom4);
        Gizmos.DrawLine(capsBottom1, capsBottom5);
        Gizmos.DrawLine(capsBottom2, capsBottom6);
        Gizmos.DrawLine(capsBottom3, capsBottom7);

        Gizmos.DrawLine(capsBottom4, capsBottom5);
        Gizmos.DrawLine(capsBottom5, capsBottom7);
        Gizmos.DrawLine(capsBottom7, capsBottom6);
        Gizmos.DrawLine(capsBottom6, capsBottom4);//draw a line between 2 points in the world
    }

    /// <summary>
    /// Besides storing the fact, it feeds it to the blackboard's combat settings and exposes its
    /// type as the current Event world-state property.
    /// </summary>
    public void AddFactToMemory(Fact fact)
    {
        this.Memory.AddFact(fact);
        BlackBoard.UpdateCombatSetting(fact);
        this.WorldState.SetProperty(PropertyKey.Event, fact.Type);
    }

    /// <summary>
    /// The fact's position is taken from agent, so agent must be non-null here.
    /// </summary>
    public void AddFactToMemory(EventTypes eventType, Agent agent, float lifetime, float delay)
    {
        Fact fact = FactFactory.Create(eventType);
        fact.Agent = agent;
        fact.Delay = delay;
        fact.LiveTime = lifetime;
        fact.Position = agent.Position;
        this.AddFactToMemory(fact);
    }

    [SerializeField]
    public bool IsCanAimAssit = true;

    /// <summary>
    /// Friendly hits are marked IgnoreThisHit and do no damage. Hits while dead or realiving return
    /// before anything on the projectile is touched.
    /// </summary>
    public virtual void OnProjectileHit (Projectile projectile, HitZone zone) 
    {
        if (!IsAlive)
            return;
        if (BlackBoard.bRealiving)
            return;
        if (IsFriend (projectile.Agent)) {
            projectile.IgnoreThisHit = true;
            return;
        }
        float damagePower = (float)projectile.Gundata.curAttr.firePower;
        float defense = 0f;
        projectile.SpawnHitEffects = false;
        defense = BlackBoard.defense;

        // Defense is scaled by where the hit landed: 10% on the head, 40% on body, arms or no
        // part, and 50% elsewhere.
        if (zone.HitBodyPart == BodyPart.Head)
            defense *= 0.1f;
        else if (zone.HitBodyPart == BodyPart.Body || zone.HitBodyPart == BodyPart.LeftArm || zone.HitBodyPart == BodyPart.RightArm || zone.HitBodyPart == BodyPart.None)
            defense *= 0.4f;
        else
            defense *= 0.5f;


        float orgDamage = projectile.CritDamage;
        float critDamage = 1f;

        DamageType dType = DamageType.Normal;
        DamageWayType oType = DamageWayType.Normal;
        if (zone.HitBodyPart == BodyPart.Head) {
            // The headshot multiplier is cast to int, so a value of 1.5 becomes 1. A CritDamage
            // above 1 on the head gives HeadCirt, otherwise HeadShot; off the head, above 1 gives
            // Crit.
            critDamage = (int)projectile.Gundata.curAttr.headshotDamage;
            if (orgDamage > 1f)
            {
                dType = DamageType.HeadCirt;
            }
            else
            {
                dType = DamageType.HeadShot;
            }
        } else if(orgDamage > 1f) {
            dType = DamageType.Crit;
        }



        // Damage is (power - defense) × CritDamage × headshot multiplier, but never below 1. With
        // firePower 100, defense 50, CritDamage 1 and headshotDamage 2, a head hit gives (100 - 5)
        // × 2 = 190 and a body hit gives 100 - 20 = 80. Defense above power still deals 1.
        float value = Mathf.Max (1f, (damagePower - defense) * orgDamage * critDamage);

        BodyPart HitBodyPart = zone.HitBodyPart;
        Vector3 Impulses = projectile.transform.forward * projectile.Impulse;

        TakeDamage (projectile.Agent, value, dType, oType, projectile.HitPosition, Impulses, projectile.WeaponID, projectile.ItemID, HitBodyPart);
        // Only a positive BuffID queues a ReleaseSkill action, and it runs after the damage has
        // been applied.
        if (projectile.BuffID > 0) {


            AgentActionReleaseSkill action = AgentActionFactory.Create (AgentActionFactory.Type.ReleaseSkill) as AgentActionReleaseSkill;
            action.SkillId = projectile.BuffID;
            this.BlackBoard.ActionAdd (action);
        }
    }

    /// <summary>
    /// Explosion damage skips the defense formula; it is always recorded as a Crit on the Body with
    /// item 0, and its way type comes from explosion.oDamage.
    /// </summary>
    public virtual void OnExplosionHit(ExplosionImpulse explosion)
    {
        if (!IsAlive)
            return;
        if (BlackBoard.bRealiving)
            return;
        if (IsFriend(explosion.Agent))
            return;

        float damageValue = explosion.Damage;
        BodyPart part = BodyPart.Body;
        DamageType type = DamageType.Crit;
        DamageWayType attackType = explosion.oDamage;
        TakeDamage(explosion.Agent, damageValue, type, attackType, explosion.HitPosition, explosion.Impulse, explosion.WeaponID, 0, part);

        if(explosion.BuffID > 0)
        {
            AgentActionReleaseSkill action = AgentActionFactory.Create(AgentActionFactory.Type.ReleaseSkill) as AgentActionReleaseSkill;
            action.SkillId = explosion.BuffID;
            this.BlackBoard.ActionAdd(action);
        }
    }


    /// <summary>
    /// Records the hit part and the attacker for every call that is not blocked by realiving,
    /// including self-damage, which is kept out of AttackersDamageData. Damage that leaves health
    /// above 0 injures; otherwise it kills only if health was still positive. With health 50, 49
    /// damage injures and 50 kills; hits on an already dead agent change nothing else.
    /// </summary>
    public void TakeDamage (Agent attacker, float damage, DamageType type, DamageWayType od, Vector3 pos, Vector3 inImpuls,
                            int weapon, int item, BodyPart bodyPart, bool ignoreSpawnedRecentlyFlag = false) {
        if (BlackBoard.bRealiving)
            return;
        BlackBoard.LastHitPart = bodyPart;

        if (null != attacker) {
            if (attacker != this) {
                BlackBoard.AttackersDamageData.Add (new AgentBlackBoard.DamageData () { Attacker = attacker, Damage = damage });
            }
        } else {
            Debugger.LogWarning ("AgentHuman.TakeDamage() : null inAttacker. Victim : " + this);
        }
        if (BlackBoard.Health - damage > 0f)
        {
            Injure(attacker, damage, type, od, pos, inImpuls, bodyPart);
        } else if (BlackBoard.Health > 0) {
            Die(attacker, pos, inImpuls, damage, type, bodyPart);
        }
    }

    /// <summary>
    /// The injury time set here is what RunSpeedModifier compares against. The injury action and
    /// its broadcasts happen only when ReactOnHits is set, but health always drops.
    /// </summary>
    public virtual void Injure (Agent humanAttacker, float damage, DamageType dType, DamageWayType od, Vector3 pos, Vector3 impulse, BodyPart bodyPart) {
        BlackBoard.LastInjuryTime = Time.timeSinceLevelLoad;
        BlackBoard.Health = Mathf.Max(0f, BlackBoard.Health - damage);
        this.WorldState.SetProperty(PropertyKey.Event, EventTypes.EnemyInjuredMe);

        if (BlackBoard.ReactOnHits) {

            AgentActionInjury action = AgentActionFactory.Create (AgentActionFactory.Type.Injury) as AgentActionInjury;
            action.Attacker = humanAttacker;
            action.Impulse = impulse;
            action.Pos = pos;

            // Damage is rounded up for the action, so 12.2 is reported as 13.
            action.Damage = Mathf.CeilToInt (damage);

            action.BodyPart = bodyPart;
            action.DamageType = dType;
            action.OtherDamage = od;

            this.BlackBoard.ActionAdd (action);
            // The owner gets a player-damage message. An enemy or object hit by the owner sends
            // the enemy-damage message and the hit-slide message.
            if (IsOwner) {
                Messenger.Broadcast<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", this, action);
            } else {
                if (AgentType == EAgentType.Enemies || AgentType == EAgentType.Objects)
                {
                    if(humanAttacker != null && humanAttacker.IsOwner)
                    {
                        Messenger.Broadcast<Agent, AgentActionInjury>("MSG_ENEMY_DAMAGE", this, action);
                        Messenger.Broadcast("MSG_HITSPLIDE_DAMAGE");
                    }
                }
            }
        }
    }

    /// <summary>
    /// The disappear time is picked in order: a positive argument, then a positive
    /// BaseSetup.disappearTime, then 3 seconds.
    /// </summary>
    public virtual void Die (Agent attacker, Vector3 pos, Vector3 impuls, float damage, DamageType dType, BodyPart bodyPart,float disappearTime = -1f) {
        WorldState.SetProperty(PropertyKey.Event, EventTypes.Died);

        BlackBoard.Health = 0;

        // Releases the trigger so a dying agent does not keep firing.
        BlackBoard.Desires.WeaponTriggerOn = false;

        AgentActionDeath action = AgentActionFactory.Create (AgentActionFactory.Type.Death) as AgentActionDeath;
        action.Attacker = attacker;
        action.Impulse = impuls;
        action.Pos = pos;
        action.Damage = Mathf.CeilToInt(damage);
        action.DamageType = dType;
        action.BodyPart = bodyPart;

        if (disappearTime > 0f)
            action.DisappearTime = disappearTime;
        else if (BlackBoard.BaseSetup.disappearTime > 0f)
            action.DisappearTime = BlackBoard.BaseSetup.disappearTime;
        else
            action.DisappearTime = 3f;
        BlackBoard.ActionAdd (action);


        // Non-owners always send the enemy-death message, and the hit-slide message only when the
        // owner landed the kill.
        if (IsOwner) {
            Messenger.Broadcast<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", this, action);
        } else {
            Messenger.Broadcast<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", this, action);
            if (attacker != null && attacker.IsOwner)
            {
                Messenger.Broadcast("MSG_HITSPLIDE_DAMAGE");
            }
        }
    }

    public virtual void Reset () 
    {
    }
}
