/*
 * Telegraphed single shot. If a target is visible, Activate locks the target's current position,
 * queues and broadcasts an early-warning circle there, and sets a fire time _FIRE_DELAY seconds
 * ahead. Update waits until that time, then queues one attack from the weapon's shot point toward
 * the locked position, not toward where the target is by then. hasTargetPos links these steps:
 * ValidateAction fails without it, and firing the shot clears it.
 */
using System;
using UnityEngine;

public class GOAPActionWarningFireAI : GOAPAction
{
	public GOAPActionWarningFireAI(Agent agent) : base(GOAPActionType.Warning_FireAI, agent)
	{
	}
	public override void InitAction()
	{
		base.WorldEffects.SetProperty(PropertyKey.KillTarget, true);
		base.WorldPreconditions.SetProperty(PropertyKey.LookingAtTarget, true);
		base.WorldPreconditions.SetProperty(PropertyKey.WeaponLoaded, true);
		base.WorldPreconditions.SetProperty(PropertyKey.InWeaponRange, true);
		base.Cost = 5f;
		base.Precedence = 30;
	}

	public override void Activate()
	{
		base.Activate();
		if (base.Owner.BlackBoard.VisibleTarget != null)
		{
			// The weapon is switched before the shot transform below is read, so the aim direction
			// comes from the switched weapon.
			base.Owner.WeaponComponent.SwitchWeapons(1201);
			Vector3 a = base.Owner.BlackBoard.VisibleTarget.Position - base.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
			base.Owner.BlackBoard.Desires.Rotation.SetLookRotation(a.normalized);
			this.LockTargetPos = base.Owner.BlackBoard.VisibleTarget.Position;
			AgentActionEarlyWarning agentActionEarlyWarning = AgentActionFactory.Create(AgentActionFactory.Type.EarlyWarning) as AgentActionEarlyWarning;
			agentActionEarlyWarning.EarlyWarningPoint = this.LockTargetPos;
			// The warning is a circle with radius 5 on both axes, lasting as long as the fire
			// delay.
			agentActionEarlyWarning.EarlyWarningRadiusX = 5f;
			agentActionEarlyWarning.EarlyWarningRadiusZ = 5f;
			agentActionEarlyWarning.EarlyWarningDir = a;
			agentActionEarlyWarning.EarlyWarningType = EarlyWarningType.Circle;
			agentActionEarlyWarning.EarlyWarningTime = this._FIRE_DELAY;
			base.Owner.BlackBoard.ActionAdd(agentActionEarlyWarning);
			// Listeners on MSG_EARLYWARNING receive the same warning object that was queued on the
			// blackboard.
			Messenger.Broadcast<AgentActionEarlyWarning>("MSG_EARLYWARNING", agentActionEarlyWarning);
			this.hasTargetPos = true;
			this.endTime = Time.timeSinceLevelLoad + this._FIRE_DELAY;
		}
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}

	public override void Update()
	{
		if (this.hasTargetPos)
		{
			this.state = GOAPActionWarningFireAI.State.Waiting;
			// Example: if activated at 10 s, the attack is queued on the first Update at or after
			// 12 s.
			if (Time.timeSinceLevelLoad >= this.endTime)
			{
				AgentActionAttack agentActionAttack = AgentActionFactory.Create(AgentActionFactory.Type.Attack) as AgentActionAttack;
				agentActionAttack.FromPos = base.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
				agentActionAttack.AttackDir = this.LockTargetPos - agentActionAttack.FromPos;
				base.Owner.BlackBoard.ActionAdd(agentActionAttack);
				this.hasTargetPos = false;
				this.state = GOAPActionWarningFireAI.State.End;
			}
		}
	}

	public override bool IsActionComplete()
	{
		return this.state == GOAPActionWarningFireAI.State.End;
	}

	public override bool ValidateAction()
	{
		// Invalid when activation found no target, and again once the shot has been fired.
		if (!this.hasTargetPos)
		{
			return false;
		}
		return base.Owner.IsAlive && base.Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool();
	}

	private GOAPActionWarningFireAI.State state;

	private Vector3 LockTargetPos;

	private float endTime;

	private bool hasTargetPos;

	private readonly float _FIRE_DELAY = 2f;

	private enum State
	{
		Waiting,
		End
	}
}
