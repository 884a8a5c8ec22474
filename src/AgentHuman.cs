/*
 * Runs a human agent's animation states, navigation moves and timed clips, and seeds the world
 * state the planner reads. Awake builds the state table and hooks HandleAction to the blackboard,
 * then ResetAgent clears everything and leaves BlackBoard.DontUpdate true until Activate clears it
 * and starts the idle state. HandleAction sends each new action to the current state, to a state
 * of its type, or to the goto, clip or death handling here. Update advances the current state,
 * checks goto arrival and clip end, and LateUpdate plays footsteps before UpdateAgent. The fields
 * currentState, gotoAction and playAnimAction hold that running work between frames.
 */
using UnityEngine;

/// <summary>
/// The Agent of the player and the human enemies. Each action added to its blackboard goes to the
/// current animation state first; an action that state does not take starts the state made for
/// its type (idle, move, injury (none for the player), roll, crouch), and the states end the
/// actions they hold; a finished state gives way to idle. A Goto walks the NavMeshAgent there and succeeds on arrival
/// (fails without one), a PlayAnim lasts its clip, a Death plays out here. Other actions no state
/// takes end at once, except the weapon change and item use, which ComponentWeapons ends. The
/// agent's AI (UpdateAgent) runs in LateUpdate while it lives.
/// </summary>
public class AgentHuman : Agent
{
    /// <summary>
    /// Level time after which the next footstep may sound; LateUpdate pushes it forward by a random
    /// delay after each step.
    /// </summary>
    private float stepTime;

    /// <summary>
    /// Indexed by (int) of the action type; types with no state stay null, and HandleAction then
    /// falls through to its switch.
    /// </summary>
    private AnimState[] states = new AnimState[(int)AgentActionFactory.Type.Count];
    private AnimState defaultState;
    private AnimState currentState;

    /// <summary>
    /// The Goto being walked; UpdateGoto checks it each frame and StopGoto clears it.
    /// </summary>
    private AgentActionGoTo gotoAction;
    private AgentAction playAnimAction;
    /// <summary>
    /// Time.timeSinceLevelLoad at which the playing clip ends and playAnimAction succeeds.
    /// </summary>
    private float playAnimEndTime;

    public SkinnedMeshRenderer Renderer { get; private set; }

    public CharacterController CharacterController { get; private set; }

    public override bool IsAlive
    {
        // The bare `this` uses Unity's object test, so a destroyed agent counts as dead, as does
        // an inactive one or one at zero health; Update and LateUpdate do nothing then.
        get { return this && GameObject.activeSelf && BlackBoard.Health > 0f; }
    }

    public override bool IsVisible
    {
        get { return Renderer != null && Renderer.isVisible; }
    }

    public override Vector3 ChestPosition
    {
        get
        {
            if (TransformTarget != null)
            {
                return TransformTarget.position;
            }
            // Without a target transform, a point 1.5 units up the agent's own up axis stands in
            // for the chest.
            return Transform.position + Transform.up * 1.5f;
        }
    }

    /// <summary>
    /// Agents of the same Team are friends, as for AgentOther.
    /// </summary>
    public override bool IsFriend(Agent agent)
    {
        if (agent == null)
            return false;

        return Team == agent.Team;
    }

    public override Transform GetTransformTarget()
    {
        return TransformTarget != null ? TransformTarget : Transform;
    }

    /// <summary>
    /// Turns a direction given relative to the view (x right, z forward) into world space, about
    /// the agent's yaw only.
    /// </summary>
    public override void TransMoveDirection(ref Vector3 dir)
    {
        Quaternion q = Quaternion.Euler(new Vector3(0, Transform.rotation.eulerAngles.y, 0));
        dir = q * dir;
    }

    public override void SoundPlay(AudioClip clip)
    {
        if (Audio == null || clip == null)
            return;

        // A missing EnableSound variable counts as on.
        if (!CVar.GetSafeCvar("EnableSound", true).Boolean)
            return;

        // Compares squared lengths to skip a square root: with maxDistance 20 the limit is 400, so
        // a camera 25 away (625) hears nothing.
        if (Camera.main != null && (Audio.maxDistance * Audio.maxDistance) < Vector3.SqrMagnitude(Position - Camera.main.transform.position))
            return;

        Audio.PlayOneShot(clip);
    }

    public override void EnableCollisions(bool isActive)
    {
        if (Colliders != null)
        {
            foreach (Collider c in Colliders)
            {
                if (c != null)
                    c.enabled = isActive;
            }
        }

        if (CharacterController != null)
        {
            CharacterController.enabled = isActive;
        }
    }

    public override void EnableRagdoll(bool enable)
    {
        RagdollCtrl ragdoll = GetComponent<RagdollCtrl>();
        if (ragdoll != null)
        {
            ragdoll.EnableRagdoll(enable);
        }
        // Animation is turned off while the ragdoll is on, so clips do not pose the bones physics
        // moves.
        if (Animation != null)
        {
            Animation.enabled = !enable;
        }
    }

    public override void EnableSkinnerMesh(bool isTPS)
    {
        if (bodySkinnerMeshs == null)
            return;

        for (int i = 0; i < bodySkinnerMeshs.Length; i++)
        {
            bodySkinnerMeshs[i].enabled = isTPS;
        }
    }

    protected virtual void Awake()
    {
        Initialize();

        Renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        CharacterController = GetComponent<CharacterController>();
        AnimSet = GetComponent<AnimSet>();

        // States exist only when an Animation is present; without one every action reaches the
        // switch in HandleAction.
        if (Animation != null)
        {
            defaultState = new AnimStateFPPIdle(Animation, this);
            states[(int)AgentActionFactory.Type.Idle] = defaultState;
            states[(int)AgentActionFactory.Type.Move] = new AnimStateFPPMove(Animation, this);
            // The player takes hits where he stands (the FPP states play them over his pose); only
            // the others are pushed by a hit's impulse.
            if (AgentType != EAgentType.Player)
            {
                states[(int)AgentActionFactory.Type.Injury] = new AnimStateInjury(Animation, this);
            }
            states[(int)AgentActionFactory.Type.Roll] = new AnimStateAutoRoll(Animation, this);
            states[(int)AgentActionFactory.Type.Crouch] = new AnimStateCrouch(Animation, this);
        }

        // From here every action added to the blackboard comes to HandleAction.
        BlackBoard.ActionHandler += HandleAction;
        BlackBoard.Desires.Rotation = Transform.rotation;

        // ResetAgent leaves DontUpdate true; Activate must run before the agent counts as live in
        // the blackboard again.
        ResetAgent();
    }

    public override void Activate()
    {
        if (!IsOwner && Animation != null)
        {
            // Agents this client does not own stop animating while none of their renderers is
            // visible.
            Animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }

        BlackBoard.Desires.Rotation = Transform.rotation;
        BlackBoard.Desires.FireTargetPlace = Transform.position + Transform.forward * 1000f;
        BlackBoard.DontUpdate = false;
        EnableCollisions(true);
        EnableRagdoll(false);

        // Only starts idle when no state runs, so a reactivation keeps a state already playing.
        if (currentState == null && defaultState != null)
        {
            SwitchState(defaultState, null);
        }
    }

    public virtual void Deactivate()
    {
        BlackBoard.DontUpdate = true;
    }

    public override void Reset()
    {
        ResetAgent();
        EnableCollisions(true);
    }

    private void ResetAgent()
    {
        if (NavMeshAgent != null)
        {
            NavMeshAgent.enabled = false;
        }
        StopAllCoroutines();

        // The state is Reset rather than deactivated, and the goto and clip below are dropped
        // without setting their actions' outcome.
        if (currentState != null)
        {
            currentState.Reset();
            currentState = null;
        }
        gotoAction = null;
        playAnimAction = null;

        BlackBoard.Reset();

        // Seeds the properties the planner fills unset goal properties from; a key left unset here
        // is never taken from the agent by AStarGOAPGoal. TargetNode starts at the agent's own
        // position, matching AtTargetPos true.
        WorldState.Reset();
        WorldState.SetProperty(PropertyKey.Start, true);
        WorldState.SetProperty(PropertyKey.AtTargetPos, true);
        WorldState.SetProperty(PropertyKey.TargetNode, Position);
        WorldState.SetProperty(PropertyKey.KillTarget, false);
        WorldState.SetProperty(PropertyKey.LookingAtTarget, false);
        WorldState.SetProperty(PropertyKey.UseWorldObject, false);
        WorldState.SetProperty(PropertyKey.PlayAnim, false);
        WorldState.SetProperty(PropertyKey.InDodge, false);
        WorldState.SetProperty(PropertyKey.WeaponLoaded, true);
        WorldState.SetProperty(PropertyKey.SeeEnemy, false);
        WorldState.SetProperty(PropertyKey.Event, EventTypes.None);
        WorldState.SetProperty(PropertyKey.AheadOfEnemy, false);
        WorldState.SetProperty(PropertyKey.EnemyLookingAtMe, false);
        WorldState.SetProperty(PropertyKey.InWeaponRange, false);
        WorldState.SetProperty(PropertyKey.FightBack, false);

        BlackBoard.DontUpdate = true;
    }

    /// <summary>
    /// The animation machine's entry: see the class comment.
    /// </summary>
    public void HandleAction(AgentAction a)
    {
        // Actions already ended are ignored.
        if (!a.IsActive())
            return;

        // Death bypasses the states entirely, even one that would take it.
        if (a.Type == AgentActionFactory.Type.Death)
        {
            OnDeath(a as AgentActionDeath);
            return;
        }

        // Combat settings change before any state sees the hit or attack, so the current and a
        // newly started state read the same values.
        if (a.Type == AgentActionFactory.Type.Injury || a.Type == AgentActionFactory.Type.Attack)
        {
            BlackBoard.UpdateCombatSetting(a);
        }

        // A true result means the running state took the action and no switch happens.
        if (currentState != null && currentState.HandleNewAction(a))
        {
            return;
        }

        // If the current state refused an action of its own type, the same state is deactivated
        // and activated again with it.
        AnimState next = states[(int)a.Type];
        if (next != null)
        {
            SwitchState(next, a);
            return;
        }

        switch (a.Type)
        {
            case AgentActionFactory.Type.WeaponChange:
            case AgentActionFactory.Type.UseItem:
                // ended by ComponentWeapons
                break;

            case AgentActionFactory.Type.Goto:
                StartGoto(a as AgentActionGoTo);
                break;

            case AgentActionFactory.Type.PlayAnim:
                StartPlayAnim(a as AgentActionPlayAnim);
                break;

            case AgentActionFactory.Type.Suicide:
                // Dies by its own hand, the whole remaining health as damage.
                Die(this, Position, Vector3.zero, BlackBoard.Health, DamageType.Normal, BodyPart.Body);
                a.SetSuccess();
                break;

            default:
                a.SetSuccess();
                break;
        }
    }

    private void SwitchState(AnimState next, AgentAction action)
    {
        // The old state is always deactivated before the new one activates.
        if (currentState != null)
        {
            currentState.OnDeactivate();
        }
        currentState = next;
        currentState.OnActivate(action);
    }

    private void OnDeath(AgentActionDeath action)
    {
        if (currentState != null)
        {
            currentState.OnDeactivate();
            currentState = null;
        }
        // A running Goto fails here, and no state replaces the dropped one, so Update does not
        // return to idle.
        StopGoto(false);
        if (NavMeshAgent != null)
        {
            NavMeshAgent.enabled = false;
        }

        BlackBoard.MotionType = MotionEnumType.None;
        BlackBoard.Speed = 0f;
        BlackBoard.Desires.WeaponTriggerOn = false;
        EnableCollisions(false);

        // The death clip plays only when the set has one; the sound and the action's success
        // follow either way.
        if (Animation != null && Animation["Death"] != null)
        {
            Animation.CrossFade("Death", 0.1f, PlayMode.StopAll);
        }
        SoundPlay(IsOwner ? DeathPlayerSound : DeathSound);
        action.SetSuccess();
    }

    private void StartGoto(AgentActionGoTo action)
    {
        // A Goto still running is failed before the new one takes over.
        StopGoto(false);
        if (NavMeshAgent == null)
        {
            action.SetFailed();
            return;
        }

        gotoAction = action;
        // The obstacle is off while the NavMeshAgent steers and StopGoto turns it back on.
        if (NavMeshObstacle != null)
        {
            NavMeshObstacle.enabled = false;
        }
        NavMeshAgent.enabled = true;
        // Walk uses the walk speed; any other motion uses the run speed.
        NavMeshAgent.speed = action.Motion == MotionEnumType.Walk ? BlackBoard.RealMaxWalkSpeed : BlackBoard.RealMaxRunSpeed;
        NavMeshAgent.stoppingDistance = action.MinDistance;
        NavMeshAgent.destination = action.FinalPosition;
        BlackBoard.MotionType = action.Motion;
        BlackBoard.MoveType = action.MoveType;
    }

    private void StopGoto(bool success)
    {
        if (gotoAction == null)
            return;

        // Only an active Goto gets an outcome; one already ended elsewhere is just released.
        if (gotoAction.IsActive())
        {
            if (success)
                gotoAction.SetSuccess();
            else
                gotoAction.SetFailed();
        }
        gotoAction = null;

        if (NavMeshAgent != null && NavMeshAgent.enabled)
        {
            NavMeshAgent.enabled = false;
            if (NavMeshObstacle != null)
            {
                NavMeshObstacle.enabled = true;
            }
        }
        BlackBoard.MotionType = MotionEnumType.None;
    }

    private void UpdateGoto()
    {
        if (gotoAction == null)
            return;

        if (!gotoAction.IsActive())
        {
            StopGoto(false);
            return;
        }

        // Height is ignored: a target 1.5, 5, 1 away gives 1.5²+1² = 3.25, within a SqrDistance of
        // 4, so it succeeds.
        Vector3 delta = gotoAction.FinalPosition - Position;
        delta.y = 0;
        // remainingDistance is read only once no path is pending, so a path still being computed
        // is not taken as arrival.
        if (delta.sqrMagnitude <= gotoAction.SqrDistance || (!NavMeshAgent.pathPending && NavMeshAgent.remainingDistance <= gotoAction.MinDistance))
        {
            StopGoto(true);
        }
    }

    private void StartPlayAnim(AgentActionPlayAnim action)
    {
        // A clip still playing ends with success when another replaces it.
        if (playAnimAction != null && playAnimAction.IsActive())
        {
            playAnimAction.SetSuccess();
        }

        if (Animation == null || string.IsNullOrEmpty(action.AnimName) || Animation[action.AnimName] == null)
        {
            action.SetFailed();
            return;
        }

        playAnimAction = action;
        Animation.CrossFade(action.AnimName, 0.2f, PlayMode.StopAll);
        // A 1.2 s clip started at level time 10 ends the action at 11.2, whether or not the
        // crossfade finished.
        playAnimEndTime = Time.timeSinceLevelLoad + Animation[action.AnimName].length;
        SetDominantAnimName(action.AnimName);
    }

    protected virtual void Update()
    {
        if (!IsAlive)
            return;

        if (currentState != null)
        {
            currentState.Update();
            // A finished state falls back to idle only when an idle state exists.
            if (currentState.IsFinished() && defaultState != null)
            {
                SwitchState(defaultState, null);
            }
        }

        UpdateGoto();

        if (playAnimAction != null && Time.timeSinceLevelLoad >= playAnimEndTime)
        {
            if (playAnimAction.IsActive())
            {
                playAnimAction.SetSuccess();
            }
            playAnimAction = null;
        }
    }

    protected virtual void LateUpdate()
    {
        if (!IsAlive)
            return;

        if (currentState != null)
        {
            currentState.LateUpdate();
        }

        if (stepTime < Time.timeSinceLevelLoad && (BlackBoard.MotionType == MotionEnumType.Run || BlackBoard.MotionType == MotionEnumType.Walk))
        {
            SoundPlay(StepSound);
            // With run delays 0.3 to 0.4 at time 12, the next step sounds between 12.3 and 12.4.
            if (BlackBoard.MotionType == MotionEnumType.Run)
                stepTime = Time.timeSinceLevelLoad + Random.Range(BlackBoard.StepsSetup.RunMinDelay, BlackBoard.StepsSetup.RunMaxDelay);
            else
                stepTime = Time.timeSinceLevelLoad + Random.Range(BlackBoard.StepsSetup.WalkMinDelay, BlackBoard.StepsSetup.WalkMaxDelay);
        }

        // The AI runs last, after the state's LateUpdate has posed the agent this frame.
        UpdateAgent();
    }
}
