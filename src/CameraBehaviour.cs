/*
 * Drives an AgentHuman's camera by handing work to one of three CameraState objects, keyed by
 * CameraTarget.StateType. Awake builds the states and subscribes to the owner's actions and to the
 * relive message. A death action switches to the death state and a relive switches back to the
 * previous one. A weapon change moves the first-person weapon camera, and becoming driven
 * re-activates the current state. The remaining CameraTarget queries are answered from the owner
 * agent.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraBehaviour : CameraTarget
{
    public AgentHuman Owner { get; private set; }
    Dictionary<EnumState, CameraState> States = new Dictionary<EnumState, CameraState>();
    public CameraState State { get; private set; }

	// Use this for initialization
    void Awake()
    {
        Owner = GetComponent<AgentHuman>();

        // Falls back to the object's own transform when the model has no CameraTargetDir node.
        CameraOrigin = UnGfx.FindNode(transform, "CameraTargetDir");

        if (CameraOrigin == null)
        {
            // Default to the current gameobject's transform
            CameraOrigin = transform;
        }

        // Only ThirdPerson, FirstPerson and Death get states, so a StateType of Knockdown makes
        // this lookup, Activate and SwitchState throw KeyNotFoundException.
        States.Add(EnumState.ThirdPerson, new CameraState3RD(Owner));
        States.Add(EnumState.FirstPerson, new CameraStateFPV(Owner));
        States.Add(EnumState.Death, new CameraStateDeath(Owner));
        State = States[StateType];
        Owner.BlackBoard.isFirstFps = StateType == EnumState.FirstPerson;

        Owner.BlackBoard.ActionHandler += HandleAction;
        // Removed again in OnDestroy, so a destroyed behaviour is not called on a later relive.
        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
    }

    /// <summary>
    /// The message fires for any agent, and only the local owner restores its pre-death camera. For
    /// example, FirstPerson goes to Death on dying and returns to FirstPerson on relive.
    /// </summary>
    void OnPlayerRelive(Agent agent)
    {
        if (agent.IsOwner)
        {
            SwitchState(LastStateType);
        }
    }

    public void Activate()
    {
        State = States[StateType];
        State.Activate(this.transform);
    }

    public void Deactivate()
    {

    }

    public void HandleAction(AgentAction a)
    {
        if (a.Type == AgentActionFactory.Type.Death)
        {
            SwitchState(EnumState.Death);
        }
        else if (a.Type == AgentActionFactory.Type.WeaponChange)
        {
            Vector3 localCameraPos = Owner.BlackBoard.GunData.WeaponCameraVec;
            Vector3 worldCameraPos = Owner.BlackBoard.GunData.WorldCameraVec;
            Vector3 elularAngles = Owner.BlackBoard.GunData.WeaponCameraEularAngles;

            RefreshCameraPos(localCameraPos, worldCameraPos, elularAngles);
        }
        else if (a.Type == AgentActionFactory.Type.BeDriven)
        {
            AgentActionBeDriven beDriven = a as AgentActionBeDriven;
            // Deactivate is empty, so leaving the driven state keeps the current camera state
            // active.
            if (beDriven.IsDriven)
                Activate();
            else
                Deactivate();
        }
        
    }

    /// <summary>
    /// Applies only in first person, where State is the CameraStateFPV built in Awake; in other
    /// states the weapon camera offsets are ignored.
    /// </summary>
    void RefreshCameraPos(Vector3 weaponPos, Vector3 worldPos, Vector3 elularAngles)
    {
        if (StateType == EnumState.FirstPerson)
        {
            CameraStateFPV fpvState = State as CameraStateFPV;
            fpvState.SetWeaponCameraPos(weaponPos, worldPos, elularAngles);
        }
    }

    void SwitchState(EnumState InState)
    {
        if (State != null)
        {
            State.Deactivate();
        }
        // Records the outgoing type so OnPlayerRelive can return to it; switching to the type
        // already active makes LastStateType equal the current type.
        LastStateType = StateType;
        StateType = InState;
        State = States[InState];
        State.Activate(Owner.Transform);
    }

    public override Transform GetDesiredCameraTransform()
    {
        if (State != null)
        {
            return State.GetDesiredCameraTransform();
        }

        return null;
    }

    public override Vector3 GetEyePosition()
    {
        return Owner.EyePosition;
    }

    public override bool IsRolling()
    {
        return Owner.PlayerComponent.IsRolling;
    }

    public override bool IsAlive()
    {
        return Owner.IsAlive;
    }

    public override Collider IgnoredCollider()
    {
        return Owner.CharacterController;
    }
    /// <summary>
    /// Both accessors expect the owner's PlayerComponent to be a ComponentPlayerLocal; otherwise
    /// the as-cast yields null and the access throws.
    /// </summary>
    public override Vector3 CameraPosition
    {
        get { return (Owner.PlayerComponent as ComponentPlayerLocal).CameraPosition; }
        set { (Owner.PlayerComponent as ComponentPlayerLocal).CameraPosition = value; }
    }

    public override Vector3 CameraDirection
    {
        get { return (Owner.PlayerComponent as ComponentPlayerLocal).CameraDirection; }
        set { (Owner.PlayerComponent as ComponentPlayerLocal).CameraDirection = value; }
    }
}
