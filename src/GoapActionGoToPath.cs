/*
 * Walks an agent through a copied list of patrol points one at a time, with a walk-type go-to
 * order for the current point. InitAction copies the blackboard's PatrolPoint list once and resets
 * the index. Activate queues the move. IsActionComplete moves the index on and sets a hold-off
 * time from the stay tables. ValidateContextPreconditions blocks replanning until that time and
 * sends a single broadcast once the index reaches the end of the list. curIndexPath,
 * nextPathRecalcTime and isArrived carry progress from one activation to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GOAPActionGoToPath : GOAPAction
{
    private AgentActionGoTo action;


    /// <summary>
    /// Index into paths of the point being walked to; it equals paths.Count once every point has
    /// been reached.
    /// </summary>
    private int curIndexPath;
    private bool isArrived;
    /// <summary>
    /// Time before which the planner may not pick this action again: the arrival time plus the stay
    /// time of the point just reached.
    /// </summary>
    private float nextPathRecalcTime;
    private float nextPathWaitTime;
    private List<Vector3> paths;

    private Vector3 position;

    public GOAPActionGoToPath(Agent agent)
        : base(GOAPActionType.GotoPathPoint, agent)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.InPatrolRange, false);
        nextPathRecalcTime = Time.timeSinceLevelLoad;
        nextPathWaitTime = 10.0f;
        Cost = 5.0f;
        Precedence = 30;
        curIndexPath = 0;
        if (paths == null)
        {
            if (Owner.BlackBoard.PatrolPoint != null)
            {
                // A new List built from the blackboard's points, taken only when no route is held
                // yet, so later activations keep the same route.
                paths = new List<Vector3>(Owner.BlackBoard.PatrolPoint);
                isArrived = false;
            }
        }
    }

    public override void Activate()
    {
        base.Activate();
        CreateAgentActionGoTo();
    }

    public override void Deactivate()
    {
        // If the go-to is still running, an idle order is queued so the agent stops rather than
        // carrying on to the point.
        if (Action != null && Action.IsActive())
        {
            var ac = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
            Owner.BlackBoard.ActionAdd(ac);
        }

        base.Deactivate();
    }

    public override bool IsActionComplete()
    {
        // Either the go-to's success or a remaining nav distance under MinDistance counts as
        // arrival. Example: arriving at index 2 with stay time 3 at t=40 gives curIndexPath 3 and
        // nextPathRecalcTime 43.
        if (Action != null && Action.IsSuccess())
        {
            nextPathWaitTime = GetStayTime(curIndexPath);
            curIndexPath++;
            nextPathRecalcTime = Time.timeSinceLevelLoad + nextPathWaitTime;
            return true;
        }

        // Without an enabled nav agent there is no remaining distance to read, so only the go-to's
        // success can end the action.
        if (Owner.NavMeshAgent == null ||
            !Owner.NavMeshAgent.enabled)
            return false;


        if (!Owner.NavMeshAgent.pathPending &&
            Owner.NavMeshAgent.remainingDistance < action.MinDistance)
        {
            nextPathWaitTime = GetStayTime(curIndexPath);

            curIndexPath++;
            nextPathRecalcTime = Time.timeSinceLevelLoad + nextPathWaitTime;

            return true;
        }

        return false;
    }

    private void CreateAgentActionGoTo()
    {
        // Infinity forces a new go-to unless one is already active and the agent is within 0.5
        // units of its target (squared distance under 0.25).
        var dis = float.PositiveInfinity;
        if (Action != null && Action.IsActive())
            dis = (action.FinalPosition - Owner.Transform.position).sqrMagnitude;

        if (dis >= 0.25f)
        {
            action = AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo;
            Action = action;
            action.UseNavMeshAgentRotation = true;
            Owner.BlackBoard.VisibleTarget = null;

            // Expects curIndexPath below paths.Count; the precondition check rejects the action
            // when the index equals the list length.
            position = paths[curIndexPath];

            action.FinalPosition = position;
            action.MinDistance = 0.01f;
            action.MoveType = MoveType.Forward;
            action.Motion = MotionEnumType.Walk;
            action.DontChangeParameters = false;
            Owner.NavMeshAgent.stoppingDistance = 0;
            Owner.BlackBoard.ActionAdd(Action);
        }
    }

    /// <summary>
    /// Searches the parallel StayPoints/StayTimes lists for the path index. Points not listed get
    /// no stay: StayPoints {1,4} with StayTimes {2,5} give 5 for index 4 and 0 for index 2.
    /// </summary>
    private float GetStayTime(int curPathIndex)
    {
        int cnt = Owner.BlackBoard.StayPoints.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (Owner.BlackBoard.StayPoints[i] == curPathIndex)
                return Owner.BlackBoard.StayTimes[i];
        }
        return 0.0f;
    }

    public override bool ValidateContextPreconditions(WorldState current, bool planning)
    {
        if (Owner.WorldState.GetProperty(PropertyKey.SeeEnemy) != null &&
            Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return false;

        if (paths == null || paths.Count <= 0)
            return false;

        if (Owner.NavMeshAgent.enabled)
            return false;

        // Keeps the agent at the point just reached until its stay time has passed.
        if (nextPathRecalcTime > Time.timeSinceLevelLoad)
            return false;

        // Once every point is done, the broadcast goes out only on the first check after
        // finishing, and from then on the action is always rejected.
        if (curIndexPath == paths.Count)
        {
            if (!isArrived)
            {
                isArrived = true;
                Messenger.Broadcast("MSG_BATTLE_VICTORY", LevelType.Level_Guard_Type, 0);
            }
            
            return false;
        }

        return true;
    }

    public override bool ValidateAction()
    {
        if (Owner.WorldState.GetProperty(PropertyKey.SeeEnemy) != null &&
            Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return false;

        if (action != null && action.IsFailed())
            return false;

        return true;
    }
}
