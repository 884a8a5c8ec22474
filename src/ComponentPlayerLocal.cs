using UnityEngine;

/// <summary>
/// The local player's controls. The battle screen's buttons and rockers fill Controls (through
/// PlayerControlsMobile); each frame the move and view input become the blackboard's desires
/// (the GOAP Move goal turns them into move actions), the view turns the agent, and the fire
/// button holds the weapon trigger while the agent can fire. The aim point is what the camera
/// looks at.
/// </summary>
public class ComponentPlayerLocal : ComponentPlayer
{
    private const float MaxPitch = 60f;
    private const float AimDistance = 1000f;

    public PlayerControlStates Controls;

    public Vector3 CameraPosition { get; set; }

    public Vector3 CameraDirection { get; set; }

    float sendStepEventTime;

    protected override void Awake()
    {
        base.Awake();
        // A hero without a camera rig (CameraBehaviour's first-person node) sees from its eyes.
        if (Owner.CameraFPPNode == null)
        {
            Owner.CameraFPPNode = Owner.TransformEye;
        }
        Controls = new PlayerControlStates(Owner);
        Controls.Start();
        Controls.EnableMouse(false);
    }

    void Start()
    {
        CameraPosition = transform.position;
        CameraDirection = transform.forward;

        Owner.AddGOAPAction(GOAPActionType.Move);
        Owner.AddGOAPAction(GOAPActionType.WeaponReload);
        Owner.AddGOAPGoal(GOAPGoalType.Move);
        Owner.AddGOAPGoal(GOAPGoalType.WeaponReload);
        Owner.InitializeGOAP();

        Controls.FireDownDelegate = ActionBeginFire;
        Controls.FireUpDelegate = ActionEndFire;

        Owner.BlackBoard.ActionHandler += HandleAction;
    }

    /// <summary>
    /// Sent when the agent is spawned or revived: the locally owned one takes the battle screen's
    /// controls and the camera.
    /// </summary>
    void Activate()
    {
        if (!Owner.IsOwner)
            return;

        Player.LocalInstance = this;
        PlayerControlsMobile.SetStates(Controls);
        Controls.EnableInput();
        if (GameCamera.Instance != null)
        {
            GameCamera.Instance.FollowTarget(gameObject);
        }
    }

    void Deactivate()
    {
        Controls.Move.ZeroInput();
        Controls.View.ZeroInput();
        Controls.DisableInput();
    }

    void OnDestroy()
    {
        if ((object)Player.LocalInstance == this)
        {
            Player.LocalInstance = null;
        }
    }

    void Update()
    {
        Controls.Update();

        if (Owner.BlackBoard.Stop || !Owner.IsAlive || Owner.BlackBoard.DontUpdate)
        {
            return;
        }

        if (Controls.Move.Enabled && Controls.Move.Direction != Vector3.zero)
        {
            Owner.BlackBoard.Desires.MoveDirection = Controls.Move.Direction;
            Owner.BlackBoard.Desires.MoveSpeedModifier = Mathf.Max(Controls.Move.Force, 1.0f);
            Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, false);
        }
        else
        {
            Owner.BlackBoard.Desires.MoveDirection = Vector3.zero;
            Owner.BlackBoard.Desires.MoveSpeedModifier = 0f;
            Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, true);
        }

        if (Owner.BlackBoard.MotionType != MotionEnumType.Roll)
        {
            Vector3 rotation = Owner.BlackBoard.Desires.Rotation.eulerAngles;
            float pitch = rotation.x >= 180f ? rotation.x - 360f : rotation.x;
            pitch = Mathf.Clamp(pitch + Controls.View.PitchAdd, -MaxPitch, MaxPitch);
            float yaw = rotation.y + Controls.View.YawAdd;
            Owner.BlackBoard.Desires.Rotation = Quaternion.Euler(pitch, yaw, 0f);
            Owner.Transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        }

        UpdateAim();

        if (GameZone.Instance != null && sendStepEventTime < Time.timeSinceLevelLoad && (Owner.BlackBoard.MotionType == MotionEnumType.Run || Owner.BlackBoard.MotionType == MotionEnumType.Walk))
        {
            GameZone.Instance.SendFactToEnemies(Owner, Owner, EventTypes.EnemyStep, 12f, 1f);
            sendStepEventTime = Time.timeSinceLevelLoad + 1.0f;
        }

        Controls.Move.ZeroInput();
        Controls.View.ZeroInput();
        Controls.Use = false;
    }

    /// <summary>
    /// Shots leave the muzzle toward the first thing on the view ray (from the camera node, or the
    /// eyes before the camera has one), or AimDistance along it.
    /// </summary>
    private void UpdateAim()
    {
        Quaternion rotation = Owner.BlackBoard.Desires.Rotation;
        Vector3 origin = Owner.CameraFPPNode != null ? Owner.CameraFPPNode.position : (Owner.TransformEye != null ? Owner.EyePosition : Owner.Position);
        Vector3 viewDir = rotation * Vector3.forward;

        Vector3 target = origin + viewDir * AimDistance;
        RaycastHit hit;
        if (Physics.Raycast(origin, viewDir, out hit, AimDistance, ObjectLayerMask.ProjectileMask))
        {
            target = hit.point;
        }
        Owner.BlackBoard.Desires.FireTargetPlace = target;

        WeaponBase weapon = Owner.WeaponComponent != null ? Owner.WeaponComponent.GetCurrentWeapon() : null;
        if (!Owner.BlackBoard.AimAnimationsEnabled && weapon != null && weapon.ShotTransform != null)
        {
            Owner.BlackBoard.Desires.FireShotPos = weapon.ShotTransform.position;
        }
        Vector3 fireDir = target - Owner.BlackBoard.Desires.FireShotPos;
        Owner.BlackBoard.FireDir = fireDir == Vector3.zero ? viewDir : fireDir.normalized;
    }

    private void ActionBeginFire()
    {
        if (Owner.BlackBoard.Stop)
        {
            return;
        }
        if (Owner.CanFire())
        {
            Owner.BlackBoard.Desires.WeaponTriggerOn = true;
        }
        Controls.Fire = true;
    }

    private void ActionEndFire()
    {
        Controls.Fire = false;
        Owner.BlackBoard.Desires.WeaponTriggerOn = false;
    }

    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.BeDriven)
        {
            AgentActionBeDriven driven = a as AgentActionBeDriven;
            if (driven.IsDriven)
            {
                PlayerControlsMobile.SetStates(Controls);
                Controls.EnableInput();
            }
            else
            {
                Deactivate();
            }
        }
    }
}
