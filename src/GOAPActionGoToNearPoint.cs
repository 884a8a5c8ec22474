/*
 * Runs the owner to a random point three quarters of weapon range from the visible target, for at
 * most _RUN_TIME seconds. Activate picks the point once, and Update re-offers the go-to every
 * tenth frame. IsActionComplete ends the run on go-to success, target loss, arrival or timeout.
 */
using System;
using UnityEngine;

public class GOAPActionGoToNearPoint : GOAPAction
{
	public GOAPActionGoToNearPoint(Agent agent) : base(GOAPActionType.GotoRandomNearPoint, agent)
	{
	}
	public override void InitAction()
	{
		base.WorldEffects.SetProperty(PropertyKey.ToNearPoint, true);
		// The owner's live state starts with ToNearPoint false, opposite to the effect this action
		// plans toward.
		base.Owner.WorldState.SetProperty(PropertyKey.ToNearPoint, false);
		base.Cost = 5f;
		base.Precedence = 20;
	}

	public override void Activate()
	{
		base.Activate();
		this.nextPathRecalcTime = 0f;
		if (base.Owner.BlackBoard.VisibleTarget == null)
		{
			// With no visible target, no point or go-to is set, and IsActionComplete reports done
			// while no target is visible.
			return;
		}
		Vector3 vector = base.Owner.BlackBoard.VisibleTarget.Transform.position;
		// Random.Range(0, 180) gives 0 to 179, so the turn is -90 to 89 degrees from the
		// target-to-owner direction. With WeaponRange 20 and a turn of 0, the point lies 15 units
		// from the target, straight toward the owner.
		float angle = (float)(UnityEngine.Random.Range(0, 180) - 90);
		Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
		Vector3 vector2 = base.Owner.Transform.position - vector;
		vector2.Normalize();
		vector2 = rotation * vector2;
		vector2 *= base.Owner.BlackBoard.WeaponRange * 3f / 4f;
		this.TargetPos = vector2 + vector;
		this.CreateAgentActionGoTo(this.TargetPos);
		this.endTime = Time.timeSinceLevelLoad + this._RUN_TIME;
	}

	public override void Deactivate()
	{
		// Sets AtTargetPos (not ToNearPoint) and turns ActionPointOn off after the base logging.
		base.Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, true);
		if (this.Action != null && this.Action.IsActive())
		{
			AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
			base.Owner.BlackBoard.ActionAdd(agentActionIdle);
		}
		base.Deactivate();
		base.Owner.BlackBoard.ActionPointOn = false;
	}

	public override void Update()
	{
		if (Time.frameCount % 10 == 0)
		{
			this.CreateAgentActionGoTo(this.TargetPos);
		}
	}

	public override bool IsActionComplete()
	{
		if (this.Action != null && this.Action.IsSuccess())
		{
			return true;
		}
		if (base.Owner.BlackBoard.VisibleTarget == null)
		{
			return true;
		}
		if (!base.Owner.NavMeshAgent.enabled)
		{
			return false;
		}
		if (!base.Owner.NavMeshAgent.pathPending && base.Owner.NavMeshAgent.remainingDistance < this.action.MinDistance)
		{
			return true;
		}
		if (Time.timeSinceLevelLoad > this.endTime)
		{
			return true;
		}
		float num = Vector3.Distance(base.Owner.Position, this.TargetPos);
		// Counts as arrived within 0.2 units, even if the go-to has not reported success.
		return num < 0.2f;
	}

	private void CreateAgentActionGoTo(Vector3 targetPos)
	{
		float num = float.PositiveInfinity;
		if (this.Action != null && this.Action.IsActive())
		{
			num = (this.action.FinalPosition - targetPos).sqrMagnitude;
		}
		// Reissued when the destination differs by at least 0.5 units (0.25 squared) or once a
		// second. MinDistance 0.05 makes the go-to run almost onto the point.
		if (num >= 0.25f || this.nextPathRecalcTime <= Time.timeSinceLevelLoad)
		{
			this.nextPathRecalcTime = Time.timeSinceLevelLoad + 1f;
			this.action = (AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo);
			this.Action = this.action;
			this.action.FinalPosition = targetPos;
			this.action.MinDistance = 0.05f;
			this.action.MoveType = MoveType.Forward;
			this.action.Motion = MotionEnumType.Run;
			this.action.DontChangeParameters = false;
			base.Owner.NavMeshAgent.stoppingDistance = 0f;
			this.action.UseNavMeshAgentRotation = true;
			base.Owner.BlackBoard.ActionAdd(this.Action);
		}
	}

	private float nextPathRecalcTime;

	private AgentActionGoTo action;

	private Vector3 TargetPos;

	private float endTime;

	private float _RUN_TIME = 2f;
}
