/*
 * Walks the agent to where the target was last known. Activate copies VisibleTargetPosition into
 * gotoPosition once. Update keeps a Goto action headed there through CreateAgentActionGoTo and
 * flags arrival within 0.5 units. The action completes when the enemy is seen again or that spot
 * is reached.
 */
using UnityEngine;


//根据记忆找到敌人
public class GOAPActionFindTarget : GOAPAction
{
    private Vector3 gotoPosition;
    /// <summary>
    /// Time in seconds since level load after which a new Goto is issued even if the destination is
    /// unchanged. Activate resets it to 0, so the first call always issues one.
    /// </summary>
    private float nextPathRecalcTime;
    private AgentActionGoTo action;
    private bool finishState;

    public GOAPActionFindTarget(Agent owner)
      : base(GOAPActionType.FindTarget, owner)
    {
    }

    public override void InitAction()
    {
        this.WorldEffects.SetProperty(PropertyKey.LossTarget, false);
        this.Cost = 5f;
        this.Precedence = 30;
    }
    public override void Update()
    {
        if ((double)Vector3.Distance(((Component)this.Owner).transform.position, this.gotoPosition) < 0.5)
            this.finishState = true;
        this.CreateAgentActionGoTo(this.gotoPosition);
    }

    public override void Activate()
    {
        base.Activate();
        this.nextPathRecalcTime = 0.0f;
        this.finishState = false;
        this.gotoPosition = this.Owner.BlackBoard.VisibleTargetPosition;
        this.CreateAgentActionGoTo(this.gotoPosition);
    }
    private void CreateAgentActionGoTo(Vector3 targetPos)
    {
        float num = float.PositiveInfinity;
        if (this.Action != null && this.Action.IsActive())
            num = (this.action.FinalPosition - targetPos).sqrMagnitude;
        // A new Goto is issued when the active action's destination differs by at least 0.5 units
        // (0.25 is 0.5 squared), when no action is active (num stays infinite), or when the
        // 5-second timer has run out.
        if ((double)num >= 0.25 || (double)this.nextPathRecalcTime <= (double)Time.timeSinceLevelLoad)
        {
            this.nextPathRecalcTime = Time.timeSinceLevelLoad + 5f;
            this.action = AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo;
            this.Action = (AgentAction)this.action;
            this.action.FinalPosition = targetPos;
            this.action.MinDistance = 0.5f;
            this.action.MoveType = MoveType.Forward;
            this.action.Motion = MotionEnumType.Run;
            this.action.DontChangeParameters = false;
            this.Owner.NavMeshAgent.stoppingDistance = 0.0f;
            // A look target is set only when LookAtTarget is desired and the enemy is seen,
            // preferring the visible target over DangerousEnemy. With no look target, the nav mesh
            // agent's own rotation turns the body.
            if (this.Owner.BlackBoard.Desires.LookAtTarget && this.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            {
                if (this.Owner.BlackBoard.VisibleTarget != null)
                    this.action.LookTarget = this.Owner.BlackBoard.VisibleTarget.Transform;
                else if (this.Owner.BlackBoard.DangerousEnemy != null)
                    this.action.LookTarget = this.Owner.BlackBoard.DangerousEnemy.Transform;
            }
            if (this.action.LookTarget == null)
                this.action.UseNavMeshAgentRotation = true;
            this.Owner.BlackBoard.ActionAdd(this.Action);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
        this.Owner.BlackBoard.ActionAdd((AgentAction)agentActionIdle);
        this.Action = (AgentAction)null;
    }

    public override bool IsActionComplete()
    {
        if (this.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return true;
        return this.finishState;
    }
}
