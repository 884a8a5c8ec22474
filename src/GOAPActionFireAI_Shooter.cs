/*
 * Non-interruptible fire variant that holds the trigger from Activate onward and turns the owner
 * toward the visible target on each Update. It never assigns Action, so the base IsActionComplete
 * stays false and the action lasts until ValidateAction fails on a lost target, death or an
 * unloaded weapon.
 */
using UnityEngine;

public class GOAPActionFireAI_Shooter : GOAPAction
{
	public GOAPActionFireAI_Shooter(Agent owner) : base(GOAPActionType.FireAI_Shooter, owner)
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
		base.Interruptible = false;
	}

	public override void Activate()
	{
		base.Activate();
		base.Owner.BlackBoard.Desires.WeaponTriggerOn = true;
	}

	public override void Update()
	{
		if (base.Owner.BlackBoard.VisibleTarget != null)
		{
			Vector3 a = base.Owner.BlackBoard.VisibleTarget.Position - base.Owner.Position;
			Vector3 normalized = a.normalized;
			base.Owner.BlackBoard.Desires.Rotation.SetLookRotation(normalized);
		}
	}

	public override bool ValidateAction()
	{
		return !(base.Owner.BlackBoard.VisibleTarget == null) && base.Owner.IsAlive && base.Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool();
	}
}
