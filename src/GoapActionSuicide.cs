/*
 * Queues a suicide order under the same KillTarget effect and preconditions as the melee action,
 * and finishes once that order stops being active. It is invalid when the order fails or the owner
 * is not alive. KillTarget is cleared in the world state on deactivation.
 */
using System;
using UnityEngine;

public class GOAPActionSuicide : GOAPAction
{
    public GOAPActionSuicide(Agent owner)
        : base(GOAPActionType.Suicide, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.KillTarget, true);
        WorldPreconditions.SetProperty(PropertyKey.LookingAtTarget, true);
        WorldPreconditions.SetProperty(PropertyKey.InMeleeRange, true);
        Cost = 5.0f;
        Precedence = 30;
    }

    public override void Activate()
    {
        base.Activate();
        var a = AgentActionFactory.Create(AgentActionFactory.Type.Suicide) as AgentActionSuicide;
        Action = a;
        Owner.BlackBoard.ActionAdd(a);
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.KillTarget, false);
        base.Deactivate();
    }

    public override bool IsActionComplete()
    {
        // With no order set, this check never reports completion.
        if (Action != null && !Action.IsActive())
            return true;

        return false;
    }

    public override bool ValidateAction()
    {
        if (Action != null && Action.IsFailed())
            return false;

        return Owner.IsAlive;
    }
}
