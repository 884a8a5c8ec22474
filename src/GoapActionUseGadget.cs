/*
 * Throws an item using a start point, target and direction already placed on the blackboard, as an
 * uninterruptible action. Activate copies those values into a use-item order with a 0.5 s call
 * time and keeps motion on. The action completes once that order is no longer active, and
 * deactivation clears ToNearPoint and UseGadget.
 */
using UnityEngine;

class GOAPActionUseGadget : GOAPAction
{
    public GOAPActionUseGadget(Agent owner)
        : base(GOAPActionType.UseGadget, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.UseGadget, false);
        Interruptible = false;
        Cost = 2.0f;
    }

    public override void Activate()
    {
        base.Activate();
        var act = AgentActionFactory.Create(AgentActionFactory.Type.UseItem) as AgentActionUseItem;
        Action = act;
        act.Throw = true;
        Vector3 startPos = Owner.BlackBoard.Desires.FireShotPos;
        Vector3 targetPos = Owner.BlackBoard.Desires.FireTargetPlace;
        Vector3 dir = Owner.BlackBoard.FireDir;
        act.ThrowDir = dir;
        act.ThrowFromPos = startPos;
        act.ThrowTarPos = targetPos;
        act.ActionCallTime = 0.5f;

        Owner.BlackBoard.KeepMotion = true;

        Owner.BlackBoard.ActionAdd(Action);
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.ToNearPoint, false);
        Owner.WorldState.SetProperty(PropertyKey.UseGadget, false);
        base.Deactivate();
    }

    public override bool IsActionComplete()
    {
        // Action is assigned in Activate, so this check expects Activate to have run first.
        if (!Action.IsActive())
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
