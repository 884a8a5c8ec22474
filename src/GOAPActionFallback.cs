/*
 * Planned when a goal wants AtTargetPos and a DangerousEnemy is known. Activate works out a flat
 * direction away from that enemy and queues one Goto that walks backward while looking at it.
 * Deactivate marks AtTargetPos reached and, if the Goto is still running, queues an Idle to stop
 * it.
 */
using UnityEngine;

/// <summary>
/// Backs away from the DangerousEnemy, facing it, to a point _DISTANCE metres further off.
/// </summary>
public class GOAPActionFallback : GOAPAction
{
    private AgentActionGoTo action;

    private readonly float _DISTANCE = 4f;

    public GOAPActionFallback(Agent owner)
        : base(GOAPActionType.Fallback, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.AtTargetPos, true);
        Cost = 8.0f;
        Precedence = 20;
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        return Owner.NavMeshAgent != null && Owner.BlackBoard.DangerousEnemy != null;
    }

    public override void Activate()
    {
        base.Activate();
        Agent enemy = Owner.BlackBoard.DangerousEnemy;
        Vector3 away = Owner.Position - enemy.Position;
        away.y = 0;
        // If the two stand on the same spot there is no away direction, so the agent backs off
        // opposite its own facing. Owner at (0,0,0) and enemy at (3,0,4) give (-0.6,0,-0.8), and a
        // target at (-2.4,0,-3.2).
        away = away == Vector3.zero ? -Owner.Forward : away.normalized;

        action = AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo;
        Action = action;
        action.FinalPosition = Owner.Position + away * _DISTANCE;
        action.MinDistance = 0.5f;
        action.MoveType = MoveType.Backward;
        action.Motion = MotionEnumType.Walk;
        action.LookTarget = enemy.Transform;
        action.DontChangeParameters = false;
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
