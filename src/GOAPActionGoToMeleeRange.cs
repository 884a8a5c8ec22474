/*
 * Moves the owner into melee range of the dangerous enemy by running to a point on that enemy's
 * bounds box on the owner's side. Activate computes the point and issues a go-to, and Update
 * recomputes it every tenth frame. CreateAgentActionGoTo decides whether a new go-to is worth
 * issuing. Completion comes from the navmesh remaining distance or from squared melee range.
 */
using System;
using UnityEngine;

public class GOAPActionGoToMeleeRange : GOAPAction
{
	public GOAPActionGoToMeleeRange(Agent agent) : base(GOAPActionType.GotoMeleeRange, agent)
	{
		this.box = default(Bounds);
	}

	public override void InitAction()
	{
		base.WorldEffects.SetProperty(PropertyKey.InMeleeRange, true);
		base.WorldEffects.SetProperty(PropertyKey.AtTargetPos, true);
		// The owner's live state starts with AtTargetPos false; Deactivate sets it back to true.
		base.Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, false);
		base.Cost = 5f;
		base.Precedence = 20;
	}

	public override void Activate()
	{
		base.Activate();
		this.nextPathRecalcTime = 0f;
		Vector3 vector = base.Owner.Transform.position;
		// Without a dangerous enemy, the target stays at the owner's own position.
		if (base.Owner.BlackBoard.DangerousEnemy != null)
		{
			vector = base.Owner.BlackBoard.DangerousEnemy.Position;
			this.box.center = base.Owner.BlackBoard.DangerousEnemy.BoundCenter;
			this.box.size = base.Owner.BlackBoard.DangerousEnemy.BoundsSize;
			Vector3 position = base.Owner.Transform.position;
			Vector3 a = position - vector;
			// The owner's offset from the enemy is rotated by the enemy's yaw, clamped to the
			// enemy's bounds box, then rotated back. Example: enemy at the origin with yaw 0 and a
			// 2x2x2 box centred there, owner at (5,0,0). The point (5,0,0) clamps to (1,0,0),
			// which becomes the target.
			Quaternion quaternion = Quaternion.AngleAxis(base.Owner.BlackBoard.DangerousEnemy.Transform.eulerAngles.y, Vector3.up);
			a = quaternion * a;
			Vector3 point = base.Owner.BlackBoard.DangerousEnemy.Transform.position + a;
			point = this.box.ClosestPoint(point);
			a = point - vector;
			a = Quaternion.Inverse(quaternion) * a;
			vector = a + vector;
		}
		this.CreateAgentActionGoTo(vector);
	}

	public override void Deactivate()
	{
		base.Owner.WorldState.SetProperty(PropertyKey.AtTargetPos, true);
		// If the go-to is still running, an idle action is queued to stop the run.
		if (this.Action != null && this.Action.IsActive())
		{
			AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
			base.Owner.BlackBoard.ActionAdd(agentActionIdle);
		}
		base.Deactivate();
	}

	public override void Update()
	{
		// Repeats Activate's box-point calculation, throttled to every tenth frame.
		if (base.Owner.BlackBoard.DangerousEnemy != null && Time.frameCount % 10 == 0)
		{
			if (base.Owner.BlackBoard.DangerousEnemy != null)
			{
				Vector3 vector = base.Owner.BlackBoard.DangerousEnemy.Position;
				this.box.center = base.Owner.BlackBoard.DangerousEnemy.BoundCenter;
				this.box.size = base.Owner.BlackBoard.DangerousEnemy.BoundsSize;
				Vector3 position = base.Owner.Transform.position;
				Vector3 vector2 = position - vector;
				Quaternion quaternion = Quaternion.AngleAxis(base.Owner.BlackBoard.DangerousEnemy.Transform.eulerAngles.y, Vector3.up);
				vector2 = quaternion * vector2;
				Vector3 point = base.Owner.BlackBoard.DangerousEnemy.Transform.position + vector2;
				point = this.box.ClosestPoint(point);
				vector2 = point - vector;
				vector2 = Quaternion.Inverse(quaternion) * vector2;
				vector = vector2 + vector;
				this.CreateAgentActionGoTo(vector);
			}
		}
	}

	public override bool IsActionComplete()
	{
		if (!base.Owner.IsAlive)
		{
			return true;
		}
		// While the NavMeshAgent is disabled, the action completes only through the owner's death.
		if (!base.Owner.NavMeshAgent.enabled)
		{
			return false;
		}
		// remainingDistance is trusted only once no path is pending. The threshold is the 0.5
		// MinDistance set on each go-to.
		if (!base.Owner.NavMeshAgent.pathPending && base.Owner.NavMeshAgent.remainingDistance < this.action.MinDistance)
		{
			return true;
		}
		Vector3 a = Vector3.zero;
		if (base.Owner.BlackBoard.DangerousEnemy != null)
		{
			a = base.Owner.Transform.position - base.Owner.BlackBoard.DangerousEnemy.Position;
		}
		else
		{
			// With no dangerous enemy, range is measured from the last target position that was
			// issued.
			a = base.Owner.Transform.position - this.position;
		}
		return a.sqrMagnitude <= base.Owner.BlackBoard.sqrMeleeRange;
	}

	private void CreateAgentActionGoTo(Vector3 targetPos)
	{
		// Infinity stands for no active go-to, which always forces a new one.
		float num = float.PositiveInfinity;
		if (this.Action != null && this.Action.IsActive())
		{
			num = (this.action.FinalPosition - targetPos).sqrMagnitude;
		}
		// A new go-to is issued when the target has moved at least 0.5 units (0.25 squared) from
		// the current destination, or every 5 seconds. Activate zeroes nextPathRecalcTime, so its
		// first call always issues one.
		if (num >= 0.25f || this.nextPathRecalcTime <= Time.timeSinceLevelLoad)
		{
			this.nextPathRecalcTime = Time.timeSinceLevelLoad + 5f;
			this.position = targetPos;
			this.action = (AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo);
			this.Action = this.action;
			this.action.FinalPosition = targetPos;
			this.action.MinDistance = 0.5f;
			this.action.MoveType = MoveType.Forward;
			this.action.Motion = MotionEnumType.Run;
			this.action.DontChangeParameters = false;
			base.Owner.NavMeshAgent.stoppingDistance = 0f;
			// The go-to looks at the visible target, or failing that the dangerous enemy, only
			// while the LookAtTarget desire is on and the enemy is seen. Otherwise the
			// NavMeshAgent steers rotation.
			if (base.Owner.BlackBoard.Desires.LookAtTarget && base.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
			{
				if (base.Owner.BlackBoard.VisibleTarget != null)
				{
					this.action.LookTarget = base.Owner.BlackBoard.VisibleTarget.Transform;
				}
				else if (base.Owner.BlackBoard.DangerousEnemy != null)
				{
					this.action.LookTarget = base.Owner.BlackBoard.DangerousEnemy.Transform;
				}
			}
			if (this.action.LookTarget == null)
			{
				this.action.UseNavMeshAgentRotation = true;
			}
			base.Owner.BlackBoard.ActionAdd(this.Action);
		}
	}

	private float nextPathRecalcTime;

	private Vector3 position;

	private AgentActionGoTo action;

	private Bounds box;
}
