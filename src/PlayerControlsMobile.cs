using UnityEngine;

/// <summary>
/// The battle screen's entry points: its buttons and rockers call these, and they act on the
/// control states of the agent being played (SetStates). The "Move" rocker moves relative to the
/// agent's facing, the "CrossScreen" drag turns the view, and the "Fire" rocker fires while held
/// and aims when dragged. Reload, jump, crouch, weapon change and item use become actions.
/// </summary>
public static class PlayerControlsMobile
{
    /// <summary>
    /// Degrees of view turn per unit of rocker drag.
    /// </summary>
    private const float DragSensitivity = 0.1f;

    private const int MedkitItemID = 1001;
    private const int GrenadeItemID = 1002;

    private static PlayerControlStates states;

    public static void SetStates(PlayerControlStates controlStates)
    {
        states = controlStates;
    }

    private static Agent Owner
    {
        get
        {
            if (states == null || states.Owner == null || !states.Owner.IsAlive)
            {
                return null;
            }
            return states.Owner;
        }
    }

    public static void OnRockerEvent(Rocker.RockerData data)
    {
        if (states == null)
            return;

        switch (data.name)
        {
            case "Move":
                if (data.state == ERockerState.End || states.Owner == null)
                {
                    states.Move.ZeroInput();
                }
                else
                {
                    Vector3 dir = new Vector3(data.offset.x, 0f, data.offset.y);
                    states.Owner.TransMoveDirection(ref dir);
                    states.Move.Direction = dir;
                    states.Move.Force = data.offset.magnitude;
                }
                break;

            case "Fire":
                if (data.state == ERockerState.Begin)
                {
                    if (states.FireDownDelegate != null) states.FireDownDelegate();
                }
                else if (data.state == ERockerState.End)
                {
                    if (states.FireUpDelegate != null) states.FireUpDelegate();
                }
                Turn(data.delta);
                break;

            case "CrossScreen":
                Turn(data.delta);
                break;
        }
    }

    private static void Turn(Vector2 delta)
    {
        if (!states.View.Enabled)
            return;

        states.View.YawAdd += delta.x * DragSensitivity;
        states.View.PitchAdd -= delta.y * DragSensitivity;
    }

    /// <summary>
    /// Asks for a reload unless the clip is full or a reload is under way.
    /// </summary>
    public static void OnReload(GameObject go)
    {
        Agent owner = Owner;
        if (owner == null || owner.WeaponComponent == null)
            return;

        WeaponBase weapon = owner.WeaponComponent.GetCurrentWeapon();
        if (weapon == null || weapon.IsFullyLoaded || Time.timeSinceLevelLoad < owner.BlackBoard.ReloadEndTime)
            return;

        owner.BlackBoard.ActionAdd(AgentActionFactory.Create(AgentActionFactory.Type.Reload));
    }

    public static void Jump(GameObject go)
    {
        Agent owner = Owner;
        if (owner == null || owner.BlackBoard.BusyAction)
            return;

        AgentActionJump action = AgentActionFactory.Create(AgentActionFactory.Type.Jump) as AgentActionJump;
        owner.BlackBoard.ActionAdd(action);
    }

    public static void Crouch(GameObject go)
    {
        Agent owner = Owner;
        if (owner == null || owner.BlackBoard.BusyAction)
            return;

        owner.BlackBoard.ActionAdd(AgentActionFactory.Create(AgentActionFactory.Type.Crouch));
    }

    /// <summary>
    /// The bomb button throws a grenade toward the aim point (with the agent's grenade launcher),
    /// any other button uses a medkit, which restores full health. Either takes one item from the
    /// bag and does nothing without one.
    /// </summary>
    public static void UseItem(GameObject go)
    {
        Agent owner = Owner;
        if (owner == null)
            return;

        bool grenade = go != null && go.name == "btn_bomb";
        if (grenade && (owner.WeaponComponent == null || owner.WeaponComponent.throwLauncher == null))
            return;

        int itemID = grenade ? GrenadeItemID : MedkitItemID;
        if (!ItemMgr.Instance.UseItem(itemID, 1))
            return;

        if (grenade)
        {
            AgentActionUseItem action = AgentActionFactory.Create(AgentActionFactory.Type.UseItem) as AgentActionUseItem;
            action.Throw = true;
            action.ThrowFromPos = owner.BlackBoard.Desires.FireShotPos;
            action.ThrowTarPos = owner.BlackBoard.Desires.FireTargetPlace;
            action.ThrowDir = owner.BlackBoard.FireDir;
            action.ActionCallTime = 0f;
            owner.BlackBoard.ActionAdd(action);
        }
        else
        {
            owner.BlackBoard.Health = owner.BlackBoard.BaseSetup.MaxHealth;
        }

        Messenger.Broadcast<int>("MSG_USEITEM", itemID);
        Messenger.Broadcast<Agent>("MSG_BATTLEITEM_USE", owner);
    }

    /// <summary>
    /// Asks for the change to the gun picked on the battle screen; the gun's data is on the
    /// blackboard while the change is pending.
    /// </summary>
    public static void OnChangeWeapon(GunData gun)
    {
        Agent owner = Owner;
        if (owner == null || gun == null || gun.WeaponConfig == null)
            return;

        AgentActionWeaponChange action = AgentActionFactory.Create(AgentActionFactory.Type.WeaponChange) as AgentActionWeaponChange;
        action.weaponID = gun.WeaponConfig.id;
        owner.BlackBoard.GunData = gun;
        owner.BlackBoard.TempGunData = gun;
        owner.BlackBoard.ActionAdd(action);
    }
}
