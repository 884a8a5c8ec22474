/*
 * Queues an uninterruptible reload order that promises WeaponLoaded, and sets WeaponLoaded true in
 * the world state on deactivation.
 */
using System;
using UnityEngine;

public class GOAPActionWeaponReload : GOAPAction
{
    public GOAPActionWeaponReload(Agent owner)
        : base(GOAPActionType.WeaponReload, owner)
    {
    }

    public override void InitAction()
    {

        WorldEffects.SetProperty(PropertyKey.WeaponLoaded, true);
        Interruptible = false;
        Cost = 1.0f;
        Precedence = 10;
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        // Outside planning the check always passes. During planning the reload is rejected while
        // the current weapon is busy or its WeaponAmmo is zero.
        if (!planning)
            return true;

        var weapon = Owner.WeaponComponent.GetCurrentWeapon();

        if (weapon.IsBusy() || weapon.WeaponAmmo == 0)
            return false;

        return true;
    }

    public override void Activate()
    {
        base.Activate();
        Action = AgentActionFactory.Create(AgentActionFactory.Type.Reload) as AgentActionReload;
        Owner.BlackBoard.ActionAdd(Action);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        Owner.WorldState.SetProperty(PropertyKey.WeaponLoaded, true);
    }
}
