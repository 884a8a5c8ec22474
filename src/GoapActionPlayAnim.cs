/*
 * Queues an animation order named by the blackboard desires and resets the PlayAnim world property
 * on deactivation. No completion or validation override is given here, so those checks come from
 * GOAPAction.
 */
using System;
using UnityEngine;

public class GOAPActionPlayAnim : GOAPAction
{
    public GOAPActionPlayAnim(Agent agent)
        : base(GOAPActionType.PlayAnim, agent)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.PlayAnim, false);
        Cost = 1.0f;
    }

    public override void Activate()
    {
        base.Activate();
        var a = AgentActionFactory.Create(AgentActionFactory.Type.PlayAnim) as AgentActionPlayAnim;
        a.AnimName = Owner.BlackBoard.Desires.AnimName;
        Action = a;
        Owner.BlackBoard.ActionAdd(a);
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.PlayAnim, false);
        base.Deactivate();
    }
}
