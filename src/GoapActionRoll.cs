/*
 * Performs an uninterruptible roll with precedence 70. It switches weapon firing off, clears
 * InDodge, queues a roll order and resets the blackboard dodge through SetDodge(0). InDodge is
 * cleared again on deactivation.
 */
using System;

using UnityEngine;

public class GOAPActionRoll : GOAPAction
{
    public GOAPActionRoll(Agent owner)
        : base(GOAPActionType.Roll, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.InDodge, false);
        Cost = 5.0f;
        Precedence = 70;
        Interruptible = false;
    }

    public override void Activate()
    {
        base.Activate();
        Owner.BlackBoard.Desires.WeaponTriggerOn = false;
        Owner.WorldState.SetProperty(PropertyKey.InDodge, false);
        var a = AgentActionFactory.Create(AgentActionFactory.Type.Roll) as AgentActionRoll;
        // When IsOwner is set, the desired roll direction is used; otherwise the roll always goes
        // forward.
        if (Owner.IsOwner)
        {
            a.Direction = Owner.BlackBoard.Desires.RollDirection;
        }
        else
        {
            a.Direction = DirectionType.Forward;
        }
        Action = a;
        Owner.BlackBoard.ActionAdd(a);

        Owner.BlackBoard.SetDodge(0);
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.InDodge, false);
        base.Deactivate();
    }
}
