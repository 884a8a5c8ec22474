/*
 * Activate reads the TargetNode property's vector and queues a forward walking Goto there that
 * turns with the nav mesh agent. Deactivate sets AtTargetPos true whatever the outcome, and queues
 * an Idle while the Goto still runs so the agent stops once the plan moves on.
 */
using UnityEngine;

/// <summary>
/// Walks to the position held in the TargetNode world-state property.
/// </summary>
public class GOAPActionGoTo : GOAPAction
{
    private AgentActionGoTo action;

    public GOAPActionGoTo(Agent owner)
        : base(GOAPActionType.Goto, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.AtTargetPos, true);
        Cost = 5.0f;
        Precedence = 20;
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        // Activate uses both the nav mesh agent and TargetNode without checking them again.
        return Owner.NavMeshAgent != null && Owner.WorldState.IsPropertySet(PropertyKey.TargetNode);
    }

    public override void Activate()
    {
        base.Activate();
        action = AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo;
        Action = action;
        action.FinalPosition = Owner.WorldState.GetProperty(PropertyKey.TargetNode).GetVector();
        action.MinDistance = 0.5f;
        action.MoveType = MoveType.Forward;
        action.Motion = MotionEnumType.Walk;
        action.DontChangeParameters = false;
        action.UseNavMeshAgentRotation = true;
        Owner.NavMeshAgent.stoppingDistance = 0;
        Owner.BlackBoard.ActionAdd(Action);
    }

    public override void Deactivate()
    {
        Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, true);
        if (Action != null && Action.IsActive())
        {
            var idle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
            Owner.BlackBoard.ActionAdd(idle);
        }
        base.Deactivate();
    }
}
