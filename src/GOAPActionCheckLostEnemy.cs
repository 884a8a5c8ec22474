/*
 * Follows up the owner's valid EnemyLost fact. If that enemy is within weapon range and the ray
 * toward it is clear, the owner turns to look; otherwise it runs to the end of a navmesh path to
 * the fact's recorded position. ValidateContextPreconditions stores lookToTarget, checkingFact and
 * finalPos, and Activate relies on them, so it must run first. The run ends after a random 3.2 to
 * 5.4 seconds or when the go-to succeeds.
 */
using System;
using UnityEngine;

public class GOAPActionCheckLostEnemy : GOAPAction
{
	public GOAPActionCheckLostEnemy(Agent agent) : base(GOAPActionType.CheckLostEnemy, agent)
	{
	}

	public override void InitAction()
	{
		// The planning effect of this action sets the Event property to None.
		base.WorldEffects.SetProperty(PropertyKey.Event, EventTypes.None);
		base.Cost = 1f;
		this.Precedence = 70;
		this.navPath = new NavMeshPath();
	}

	public override bool ValidateContextPreconditions(WorldState current, bool planning)
	{
		if (base.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
		{
			return false;
		}
		this.lookToTarget = false;
		this.checkingFact = base.Owner.Memory.GetValidFact(EventTypes.EnemyLost);
		if (this.checkingFact == null)
		{
			return false;
		}
		Vector3 a = this.checkingFact.Agent.Position - base.Owner.Position;
		// Compares squared lengths to avoid a square root. The range test uses the enemy agent's
		// current position, not the position stored in the fact.
		if (a.sqrMagnitude < base.Owner.BlackBoard.sqrWeaponRange)
		{
			RaycastHit lostTarget;
			bool flag = Physics.Raycast(base.Owner.EyePosition, a.normalized, out lostTarget, base.Owner.BlackBoard.WeaponRange, ObjectLayerMask.CheckLostMask);
			// No hit in CheckLostMask within weapon range means a clear line, so turning to look
			// is enough and no path is needed.
			if (!flag)
			{
				this.lookToTarget = true;
				return true;
			}
		}
		if (base.Owner.NavMeshAgent == null || !NavMesh.CalculatePath(base.Owner.Position, this.checkingFact.Position, base.Owner.NavMeshAgent.areaMask, this.navPath))
		{
			return false;
		}
		// The run targets the last corner of the computed path rather than the fact's position
		// itself.
		this.finalPos = this.navPath.corners[this.navPath.corners.Length - 1];
		return true;
	}

	public override void Activate()
	{
		base.Activate();
		if (this.lookToTarget)
		{
			Vector3 a = this.checkingFact.Agent.Position - base.Owner.Position;
			base.Owner.BlackBoard.Desires.Rotation.SetLookRotation(a.normalized);
		}
		else
		{
			this.action = (AgentActionFactory.Create(AgentActionFactory.Type.Goto) as AgentActionGoTo);
			this.action.MoveType = MoveType.Forward;
			this.action.Motion = MotionEnumType.Run;
			this.action.FinalPosition = this.finalPos;
			base.Owner.BlackBoard.ActionAdd(this.action);
			this.endOfAction = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3.2f, 5.4f);
		}
	}

	public override void Deactivate()
	{
		WorldStateProperty property = base.Owner.WorldState.GetProperty(PropertyKey.Event);
		// Clears the Event property only if it still holds this fact's event type, so a different
		// event set in the meantime is kept.
		if (property != null && this.checkingFact != null && property.GetEvent() == this.checkingFact.Type)
		{
			base.Owner.WorldState.SetProperty(PropertyKey.Event, EventTypes.None);
		}
		this.checkingFact = null;
		AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
		// An idle action is queued to replace any go-to that is still running.
		base.Owner.BlackBoard.ActionAdd(agentActionIdle);
		base.Deactivate();
	}

	public override bool IsActionComplete()
	{
		return this.endOfAction < Time.timeSinceLevelLoad || (this.action != null && this.action.IsSuccess());
	}

	public override bool ValidateAction()
	{
		// Invalid when the enemy is seen again, when the owner's remaining distance falls below
		// the go-to's MinDistance, or when the go-to has failed.
		return !base.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool() && (this.action == null || base.Owner.RemainingDistance >= this.action.MinDistance) && (this.action == null || !this.action.IsFailed());
	}

	private AgentActionGoTo action;

	private Fact checkingFact;

	private float endOfAction;

	private Vector3 finalPos;

	private NavMeshPath navPath;

	private AgentHuman target;

	private bool lookToTarget;
}
