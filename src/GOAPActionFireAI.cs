/*
 * Burst-fire action. Activate presses the trigger for a random whole-second burst. Update keeps
 * aiming at the visible target and feeds the fire target and shot positions into the desires. The
 * private state moves to End when the burst time runs out, the target disappears or the owner
 * leaves weapon range, and IsActionComplete just reads that state.
 */
using System;
using UnityEngine;

public class GOAPActionFireAI : GOAPAction
{
	public GOAPActionFireAI(Agent agent) : base(GOAPActionType.FireAI, agent)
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
		// Burst bounds are copied from AttackSetup when InitAction runs.
		this.minShortBurst = base.Owner.BlackBoard.AttackSetup.MinShortBurst;
		this.maxShortBurst = base.Owner.BlackBoard.AttackSetup.MaxShortBurst;
	}

	public override void Activate()
	{
		base.Activate();
		this.ChangeStateToFiring();
	}

	public override void Deactivate()
	{
		// Resets the owner's ToNearPoint flag, which is the effect GOAPActionGoToNearPoint plans
		// toward, and releases the trigger.
		base.Owner.WorldState.SetProperty(PropertyKey.ToNearPoint, false);
		base.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
		base.Deactivate();
	}

	public override void Update()
	{
		if (base.Owner.BlackBoard.VisibleTarget != null)
		{
			Vector3 a = base.Owner.BlackBoard.VisibleTarget.TransformTarget.position - base.Owner.TransformTarget.position;
			base.Owner.BlackBoard.Desires.Rotation.SetLookRotation(a.normalized);
			base.Owner.BlackBoard.Desires.FireTargetPlace = base.Owner.BlackBoard.VisibleTarget.TransformTarget.position;
			base.Owner.BlackBoard.Desires.FireShotPos = base.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
		}
		else
		{
			this.state = GOAPActionFireAI.State.End;
			return;
		}
		// Reached only while a target is visible. Once endTime passes, UpdateState moves Firing to
		// End and Waiting to Firing.
		if (this.endTime < Time.timeSinceLevelLoad)
		{
			this.UpdateState();
		}
		if (!base.Owner.WorldState.GetProperty(PropertyKey.InWeaponRange).GetBool())
		{
			this.state = GOAPActionFireAI.State.End;
		}
	}

	private void UpdateState()
	{
		switch (this.state)
		{
		case GOAPActionFireAI.State.Waiting:
			this.ChangeStateToFiring();
			break;
		case GOAPActionFireAI.State.Firing:
			this.ChangeStateToEnd();
			break;
		}
	}

	public override bool IsActionComplete()
	{
		return this.state == GOAPActionFireAI.State.End;
	}

	public override bool ValidateAction()
	{
		// Stays valid while a target is visible, the owner is alive and the weapon is loaded.
		return !(base.Owner.BlackBoard.VisibleTarget == null) && base.Owner.IsAlive && base.Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool();
	}

	private void ChangeStateToEnd()
	{
		base.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
		this.state = GOAPActionFireAI.State.End;
	}

	private void ChangeStateToFiring()
	{
		// Random.Range with int bounds returns an int below the maximum. For example,
		// MinShortBurst 2 and MaxShortBurst 4 give a burst of 2 or 3 seconds.
		this.endTime = UnityEngine.Random.Range(this.minShortBurst, this.maxShortBurst) + Time.timeSinceLevelLoad;
		base.Owner.BlackBoard.Desires.WeaponTriggerOn = true;
		this.state = GOAPActionFireAI.State.Firing;
	}

	private void ChangeStateToWaiting()
	{
		this.endTime = UnityEngine.Random.Range(0.5f, 1.5f) + Time.timeSinceLevelLoad;
		base.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
		this.state = GOAPActionFireAI.State.Waiting;
	}

	private float endTime;

	private GOAPActionFireAI.State state;

	private int minShortBurst;

	private int maxShortBurst;

	private enum State
	{
		Waiting,
		Firing,
		End
	}
}
