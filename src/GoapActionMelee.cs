/*
 * Starts a first melee strike against the blackboard's visible target and ends the action after a
 * random delay of up to 0.6 seconds. It promises KillTarget when the agent faces a target in melee
 * range, and it clears KillTarget in the world state on deactivation.
 */
using System;
using UnityEngine;

public class GOAPActionMelee : GOAPAction
{
    private float endOfAction;

    public GOAPActionMelee(Agent owner)
        : base(GOAPActionType.Melee, owner)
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
        var a = AgentActionFactory.Create(AgentActionFactory.Type.Melee) as AgentActionMelee;
        a.Target = Owner.BlackBoard.VisibleTarget;
        a.MeleeType = MeleeType.First;
        Action = a;
        Owner.BlackBoard.ActionAdd(a);

        // Completion reads this time alone, not the melee order's state; the order's failure or
        // the owner's death still invalidates the action.
        endOfAction = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0f, 0.6f);
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.KillTarget, false);
        base.Deactivate();
    }

    public override bool IsActionComplete()
    {
        return endOfAction < Time.timeSinceLevelLoad;
    }

    public override bool ValidateAction()
    {
        if (Action != null && Action.IsFailed())
            return false;

        return Owner.IsAlive;
    }
}
