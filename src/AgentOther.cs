/*
 * Runs a non-player agent driven by blackboard actions. Awake gathers the agent's components,
 * subscribes HandleAction to the blackboard's ActionHandler and resets the agent into an idle
 * state with blackboard updates switched off. Activate switches updates back on; Deactivate
 * switches them off again. HandleAction reacts to Death, Suicide and Goto actions. A Goto drives
 * the NavMeshAgent, and LateUpdate checks it each frame and finishes it through EndGoto, after
 * playing run step sounds on a randomised timer.
 */
using UnityEngine;

public class AgentOther : Agent 
{
    /// <summary>
    /// Time.timeSinceLevelLoad after which the next run step sound may play; it starts at 0, so the
    /// first running frame plays a step.
    /// </summary>
    private float stepTime;
    [SerializeField]
    private float DisappearTime = 1.0f;

    public ComponentVehicler VehiclerLocal
    {
        get;
        private set;
    }

    public override bool IsFriend(Agent agent)
    {
        if (agent == null)
            return false;

        // Friendship is only team equality; a null agent is never a friend.
        return Team == agent.Team; 
    }

    public override Transform GetTransformTarget()
    {
        return null;
    }

    public override void TransMoveDirection(ref Vector3 dir)
    {
        // Only the agent's yaw is kept, so dir turns about the vertical axis into the agent's
        // heading; for example, at yaw 90 the vector (0,0,1) becomes (1,0,0).
        Quaternion q = Quaternion.Euler(new Vector3(0, this.transform.rotation.eulerAngles.y, 0));
        dir = q * dir;
    }

    public override bool IsAlive
    {
        get
        {
            // The bool conversion of a UnityEngine.Object is false once it is destroyed, so a
            // destroyed or inactive agent counts as dead.
            return this && this.gameObject.activeSelf;
        }
    }

    public override bool IsVisible
    {
        get
        {
            return Renderer.isVisible;
        }
    }

    public override void SoundPlay(AudioClip clip)
    {
        if (Audio != null)
        {
            // Squared distances avoid a square root: with maxDistance 20 the limit is 400, so a
            // camera 25 units away (625) skips the sound.
            if ((Audio.maxDistance * Audio.maxDistance) < (Vector3.SqrMagnitude(Position - Camera.main.transform.position)))
                return;

            // Sound stays off unless the EnableSound cvar is set, because its default is false.
            if (!CVar.GetSafeCvar("EnableSound", false).Boolean)
                return;
            
            if (clip)
                Audio.PlayOneShot(clip);
        }
    }

    public override Vector3 ChestPosition
    {
        get
        {
            // Chest point is 1.5 units along the agent's own up axis from its position.
            return Transform.position + this.transform.up * 1.5f;
        }
    }

    public SkinnedMeshRenderer Renderer
    {
        get;
        private set;
    }

    protected virtual void Awake()
    {
        Initialize();

        // now grab any other components we will be needing.
        Renderer = this.gameObject.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        WeaponComponent = this.gameObject.GetComponent<ComponentWeapons>();
        AnimSet = GetComponent<AnimSet>();
        VehiclerLocal = GetComponent<ComponentVehicler>();

        // From here on, actions raised through the blackboard reach HandleAction.
        BlackBoard.ActionHandler += HandleAction;

        // Seeding the desired rotation with the current one keeps the body components, which slerp
        // toward Desires.Rotation, from turning the agent on the first frame.
        BlackBoard.Desires.Rotation = Transform.rotation;

        // ResetAgent ends by setting DontUpdate, so a freshly awakened agent stays idle until
        // Activate.
        ResetAgent();
    }

    public override void Reset()
    {
        ResetAgent();
        // Unlike Awake's reset, Reset also turns the colliders back on.
        EnableCollisions(true);
    }

    private void ResetAgent()
    {
        if (NavMeshAgent != null)
        {
            // Pathing stays off until a Goto action enables it.
            NavMeshAgent.enabled = false;
        }
        StopAllCoroutines();

        BlackBoard.Reset();

        // reset world state
        WorldState.Reset();
        // Baseline world state: started, at its target position with TargetNode set to the current
        // Position, weapon not loaded, no enemy knowledge, no event.
        WorldState.SetProperty(PropertyKey.Start, true);
        WorldState.SetProperty(PropertyKey.AtTargetPos, true);
        WorldState.SetProperty(PropertyKey.WeaponLoaded, false);

        WorldState.SetProperty(PropertyKey.Start, true);
        WorldState.SetProperty(PropertyKey.AtTargetPos, true);
        WorldState.SetProperty(PropertyKey.TargetNode, Position);
        WorldState.SetProperty(PropertyKey.KillTarget, false);
        WorldState.SetProperty(PropertyKey.LookingAtTarget, false);
        WorldState.SetProperty(PropertyKey.UseWorldObject, false);
        WorldState.SetProperty(PropertyKey.PlayAnim, false);
        WorldState.SetProperty(PropertyKey.InDodge, false);
        WorldState.SetProperty(PropertyKey.WeaponLoaded, false);
        WorldState.SetProperty(PropertyKey.SeeEnemy, false);
        WorldState.SetProperty(PropertyKey.Event, EventTypes.None);
        WorldState.SetProperty(PropertyKey.AheadOfEnemy, false);
        WorldState.SetProperty(PropertyKey.EnemyLookingAtMe, false);
        WorldState.SetProperty(PropertyKey.InWeaponRange, false);

        // Body components skip their Update while DontUpdate is set, so the agent stays frozen
        // until Activate clears it.
        BlackBoard.DontUpdate = true;
    }

    public override void Activate()
    {
        if (!IsOwner && Animation != null)
        {
            // A non-owned agent stops animating when none of its renderers are visible.
            Animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
        
        BlackBoard.Desires.Rotation = Transform.rotation;
        // The default fire target lies 1000 units straight ahead of the agent.
        BlackBoard.Desires.FireTargetPlace = Transform.position + Transform.rotation * Vector3.forward * 1000f;
        BlackBoard.DontUpdate = false;
        EnableCollisions(true);
    }

    public virtual void Deactivate()
    {
        BlackBoard.DontUpdate = true;
    }

    public override void Injure(Agent humanAttacker, float damage, DamageType dType, DamageWayType od, Vector3 pos, Vector3 impulse, BodyPart bodyPart)
    {
        base.Injure(humanAttacker, damage, dType, od, pos, impulse, bodyPart);
        // Base damage is applied first; the hit effect plays only when ReactOnHits is set,
        // pointing against the impulse.
        if (BlackBoard.ReactOnHits)
        {
            Vector3 dir = (impulse * -1f).normalized;
            CombatEffectsManager.Instance.PlayHitEffect(GameObject, pos, dir, ProjectileType.Bullet, this);
        }
    }

    public override void Die(Agent attacker, Vector3 pos, Vector3 impuls, float damage, DamageType dType, BodyPart bodyPart, float disappearTime = -1)
    {
        // The caller's disappearTime is ignored and the serialized DisappearTime is passed
        // instead.
        base.Die(attacker, pos, impuls, damage, dType, bodyPart, DisappearTime);
        // 如果是摇柄控制的角色死亡之前要先脱离摇柄
        if (IsOwner)
            Messenger.Broadcast("MSG_DRIVE_VEHICLER", false);
    }

    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.Death)
        {
            AgentActionDeath ad = a as AgentActionDeath;
            // Death fails any Goto still active and switches off the NavMeshAgent before the death
            // effect plays against the impulse direction.
            EndGoto(false);
            CombatEffectsManager.Instance.PlayDeathEffect(DeathFX, Position, (ad.Impulse * -1f).normalized);
        }
        else if (a.Type == AgentActionFactory.Type.Suicide)
        {
            // Suicide kills the agent through Die, then reports the action as done at once.
            KillOneSelf();
            a.SetSuccess();
        }
        else if (a.Type == AgentActionFactory.Type.Goto)
        {
            // The Goto is kept so that LateUpdate can test arrival. Without a NavMeshAgent, it
            // fails immediately.
            gotoAction = a as AgentActionGoTo;
            if (NavMeshAgent == null)
            {
                EndGoto(false);
                return;
            }
            NavMeshAgent.enabled = true;
            // Walk uses the walk speed; any other motion uses the run speed.
            NavMeshAgent.speed = gotoAction.Motion == MotionEnumType.Walk ? BlackBoard.RealMaxWalkSpeed : BlackBoard.RealMaxRunSpeed;
            NavMeshAgent.destination = gotoAction.FinalPosition;
        }
    }

    private AgentActionGoTo gotoAction;

    /// <summary>
    /// The Goto under way ends at its FinalPosition (within its MinDistance, once the GOAP update
    /// has seen it there) or when it is no longer active; the NavMeshAgent stops with it.
    /// </summary>
    private void EndGoto(bool arrived)
    {
        if (gotoAction == null)
            return;
        // Outcomes: arrived gives success; not arrived while still active gives failure; not
        // arrived and already inactive leaves the action's state untouched.
        if (!arrived && gotoAction.IsActive())
            gotoAction.SetFailed();
        else if (arrived)
            gotoAction.SetSuccess();
        gotoAction = null;
        if (NavMeshAgent != null)
            NavMeshAgent.enabled = false;
    }

    protected virtual void KillOneSelf()
    {
        // Self-inflicted 10000 damage at its own position with zero impulse.
        Die(this, base.transform.position, Vector3.zero, 10000f, DamageType.Normal, BodyPart.Body, DisappearTime);
    }
    
    public override void EnableCollisions(bool isActive)
    {
        // Switches the colliders on this object and its children together.
        foreach (Collider c in GameObject.GetComponentsInChildren<Collider>())
        {
            c.enabled = isActive;
        }

        Collider c1 = GetComponent<Collider>();
        if (c1 != null) c1.enabled = isActive;
    }

    public override void EnableRagdoll(bool enable)
    {
    }

    protected virtual void LateUpdate()
    {
        // 播放脚步声
        if (stepTime < Time.timeSinceLevelLoad && BlackBoard.MotionType == MotionEnumType.Run)
        {
            SoundPlay(StepSound);
            // Next step falls 0.8× the configured delay range ahead; with RunMinDelay 0.4 and
            // RunMaxDelay 0.5, that is 0.32 to 0.4 seconds.
            stepTime = Time.timeSinceLevelLoad + Random.Range(BlackBoard.StepsSetup.RunMinDelay * 0.8f, BlackBoard.StepsSetup.RunMaxDelay * 0.8f);
        }

        UpdateAgent();
        // The Goto ends when it is no longer active or the remaining path is under MinDistance.
        // Passing IsActive means a close active Goto succeeds, while an inactive one is only
        // cleared.
        if (gotoAction != null && (!gotoAction.IsActive() || NavMeshAgent.remainingDistance < gotoAction.MinDistance))
        {
            EndGoto(gotoAction.IsActive());
        }
    }	
}
