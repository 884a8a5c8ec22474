/*
 * Sends an agent to random points 5 units from the spot, taken as a direction from the origin,
 * where it stood on its first activation. Activate records that spot once and queues a walk-type
 * go-to. IsActionComplete ends the walk on success, on arrival, when the nav agent is disabled, or
 * when the blackboard holds a dangerous or visible enemy. Deactivate queues an idle if the walk is
 * still running and clears ActionPointOn.
 */
using System;
using UnityEngine;

public class GOAPActionGoToPatrol : GOAPAction
{
    private AgentActionGoTo action;
    private float nextPathRecalcTime;
    private float patrolRadius;

    private Vector3 position;
    private Vector3 enemyBrithPos;


    public GOAPActionGoToPatrol(Agent agent)
        : base(GOAPActionType.GotoPatrolRange, agent)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.InPatrolRange, false);
        nextPathRecalcTime = 0;
        patrolRadius = 5.0f;
        Cost = 5.0f;
        Precedence = 20;
    }

    public override void Activate()
    {
        base.Activate();
        // A zero vector means not yet recorded, so the position at the first activation is kept
        // for all later walks.
        if (enemyBrithPos == Vector3.zero)
        {
            enemyBrithPos = this.Owner.transform.position;
        }
        CreateAgentActionGoTo();
    }

    public override void Deactivate()
    {
        if (Action != null && Action.IsActive())
        {
            var ac = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
            Owner.BlackBoard.ActionAdd(ac);
        }

        base.Deactivate();
        Owner.BlackBoard.ActionPointOn = false;
    }

    public override bool IsActionComplete()
    {
        if (Action != null && Action.IsSuccess())
            return true;

        if (!Owner.NavMeshAgent.enabled)
            return true;

        if (!Owner.NavMeshAgent.pathPending && Owner.NavMeshAgent.remainingDistance < action.MinDistance)
        {
            return true;
        }

        if (Owner.BlackBoard.DangerousEnemy != null || Owner.BlackBoard.VisibleTarget != null)
            return true;

        return false;
    }

    private void CreateAgentActionGoTo()
    {
        // A new point is picked unless a go-to is active whose target lies within 0.5 units of the
        // stored spot and the 10-second refresh time is still ahead.
        var dis = float.PositiveInfinity;
        if (Action != null && Action.IsActive())
            dis = (action.FinalPosition - enemyBrithPos).sqrMagnitude;

        if (dis >= 0.25f || nextPathRecalcTime <= Time.timeSinceLevelLoad)
        {
            nextPathRecalcTime = Time.timeSinceLevelLoad + 10.0f;

            // Random.Range with int bounds excludes 180, so the yaw is a whole number from -90 to
            // 89 degrees.
            float angle = UnityEngine.Random.Range(0, 180) - 90;
            Quaternion quat = Quaternion.Euler(0, angle, 0);
            // The stored spot's own position vector, normalized, is the base direction that the
            // yaw turns and the radius scales. For example, a spot at (10,0,0) with angle 0 gives
            // a target of (15,0,0).
            Vector3 dir = enemyBrithPos;
            dir.Normalize();
            dir = quat * dir;
            dir *= patrolRadius;

            position = enemyBrithPos + dir;

            action = AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo;
            Action = action;
            action.UseNavMeshAgentRotation = true;

            action.FinalPosition = position;
            action.MinDistance = 0.01f;
            action.MoveType = MoveType.Forward;
            action.Motion = MotionEnumType.Walk;
            action.DontChangeParameters = false;
            Owner.NavMeshAgent.stoppingDistance = 0;
            Owner.BlackBoard.ActionAdd(Action);
        }
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        if (Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return false;
        // Planned only while the nav agent is disabled and a patrol list exists.
        if (Owner.NavMeshAgent.enabled)
            return false;
        if (Owner.BlackBoard.PatrolPoint == null)
            return false;

        return true;
    }

    public override bool ValidateAction()
    {
        if (Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return false;
        if (action != null && action.IsFailed())
            return false;

        return true;
    }
}
