/*
 * Activate queues a running Goto to the enemy's current spot. Every tenth frame, Update asks
 * CreateAgentActionGoTo to re-aim, which replaces the Goto only when the enemy is at least half a
 * metre from its end point or five seconds have passed. ValidateAction fails once the current Goto
 * has failed.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs toward the DangerousEnemy until it is within weapon range. The Goto is re-aimed every
/// tenth frame while the enemy moves; arrival is judged by distance, not by the path's end.
/// </summary>
public class GOAPActionGoToWeaponRange : GOAPAction
{
	public GOAPActionGoToWeaponRange(Agent agent) : base(GOAPActionType.GotoWeaponRange, agent)
	{
	}

	public override void InitAction()
	{
		base.WorldEffects.SetProperty(PropertyKey.InWeaponRange, true);
		base.Cost = 5f;
		base.Precedence = 20;
	}

	public override bool ValidateContextPreconditions(WorldState current, bool planning)
	{
		return base.Owner.NavMeshAgent != null && base.Owner.BlackBoard.DangerousEnemy != null;
	}

	public override void Activate()
	{
		base.Activate();
		// Zero is never later than the level clock, so Activate always queues a fresh Goto.
		this.nextPathRecalcTime = 0f;
		this.CreateAgentActionGoTo(base.Owner.BlackBoard.DangerousEnemy.Position);
	}

	public override void Deactivate()
	{
		if (this.Action != null && this.Action.IsActive())
		{
			AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
			base.Owner.BlackBoard.ActionAdd(agentActionIdle);
		}
		base.Deactivate();
	}

	public override void Update()
	{
		if (base.Owner.BlackBoard.DangerousEnemy != null && Time.frameCount % 10 == 0)
		{
			this.CreateAgentActionGoTo(base.Owner.BlackBoard.DangerousEnemy.Position);
		}
	}

	public override bool IsActionComplete()
	{
		if (!base.Owner.IsAlive || base.Owner.BlackBoard.DangerousEnemy == null)
		{
			return true;
		}
		// Stops a little inside the range, so a step of the enemy does not put it out again.
		float range = base.Owner.BlackBoard.WeaponRange * 0.9f;
		// A WeaponRange of 10 gives 9, so the action completes at a squared distance of 81 or
		// less, with no square root taken.
		return (base.Owner.Position - base.Owner.BlackBoard.DangerousEnemy.Position).sqrMagnitude <= range * range;
	}

	public override bool ValidateAction()
	{
		return base.Owner.IsAlive && (this.Action == null || !this.Action.IsFailed());
	}

	private void CreateAgentActionGoTo(Vector3 targetPos)
	{
		float num = float.PositiveInfinity;
		if (this.Action != null && this.Action.IsActive())
		{
			// This is the squared gap between the running Goto's end point and the new target.
			// With no running Goto it stays infinite, so a new Goto is made.
			num = (this.action.FinalPosition - targetPos).sqrMagnitude;
		}
		// 0.25 is 0.5 m squared. An enemy 0.4 m from the old end point (0.16) keeps the path until
		// five seconds pass, while one 0.6 m away (0.36) replaces it.
		if (num >= 0.25f || this.nextPathRecalcTime <= Time.timeSinceLevelLoad)
		{
			this.nextPathRecalcTime = Time.timeSinceLevelLoad + 5f;
			this.action = (AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo);
			this.Action = this.action;
			this.action.FinalPosition = targetPos;
			this.action.MinDistance = 0.5f;
			this.action.MoveType = MoveType.Forward;
			this.action.Motion = MotionEnumType.Run;
			this.action.DontChangeParameters = false;
			base.Owner.NavMeshAgent.stoppingDistance = 0f;
			if (base.Owner.BlackBoard.Desires.LookAtTarget && base.Owner.BlackBoard.VisibleTarget != null)
			{
				this.action.LookTarget = base.Owner.BlackBoard.VisibleTarget.Transform;
			}
			else
			{
				this.action.UseNavMeshAgentRotation = true;
			}
			base.Owner.BlackBoard.ActionAdd(this.Action);
		}
	}

	private float nextPathRecalcTime;

	private AgentActionGoTo action;
}
