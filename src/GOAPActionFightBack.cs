/*
 * Returns fire at whoever last injured the agent. Activate takes the agent from the EnemyInjuredMe
 * fact in memory as the visible target and sets FightBack in the world state. Update then only
 * aims and fires while InWeaponRange is true, without moving, using the standing hit rate and
 * deviation angle. The action completes when the target is lost or unseen, the weapon is unloaded,
 * or the injury fact is no longer valid. Deactivate then clears BeAttacked and FightBack and
 * queues an Idle action.
 */
using UnityEngine;

//受到攻击时进行反击的动作
public class GOAPActionFightBack : GOAPAction
{
    public GOAPActionFightBack(Agent owner)
      : base(GOAPActionType.FightBack, owner)
    {
    }

    public override void InitAction()
    {
        // The planned effect is that BeAttacked becomes false, and Deactivate writes the same
        // value to the world state.
        this.WorldEffects.SetProperty(PropertyKey.BeAttacked, false);
        this.Cost = 5f;
        this.Precedence = 30;
    }

    public override void Update()
    {
        if (this.Owner.BlackBoard.VisibleTarget != null)
        {
            Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.TransformTarget.position;
            if (this.Owner.WorldState.GetProperty(PropertyKey.InWeaponRange).GetBool())
            {
                this.Owner.BlackBoard.Desires.WeaponTriggerOn = true;
                this.Owner.BlackBoard.Desires.Rotation.SetLookRotation(vector3.normalized);
                this.Owner.BlackBoard.Desires.FireTargetPlace = this.ProShootPos();
                this.Owner.BlackBoard.Desires.FireShotPos = this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
            }
            else
                this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
        }
        else
            this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
    }

    public override void Activate()
    {
        base.Activate();
        // The attacker from memory replaces whatever target was visible before.
        Fact validFact = this.Owner.Memory.GetValidFact(EventTypes.EnemyInjuredMe);
        this.Owner.BlackBoard.VisibleTarget = validFact.Agent;
        this.Owner.WorldState.SetProperty(PropertyKey.FightBack, true);
        if (this.Owner.BlackBoard.VisibleTarget != null)
        {
            Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.TransformTarget.position;
            if (this.Owner.WorldState.GetProperty(PropertyKey.InWeaponRange).GetBool())
            {
                this.Owner.BlackBoard.Desires.WeaponTriggerOn = true;
                this.Owner.BlackBoard.Desires.Rotation.SetLookRotation(vector3.normalized);
                this.Owner.BlackBoard.Desires.FireTargetPlace = this.ProShootPos();
                this.Owner.BlackBoard.Desires.FireShotPos = this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
            }
            else
                this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
        }
        else
            this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // Resetting both flags on exit undoes the FightBack set in Activate and matches the
        // BeAttacked effect declared in InitAction.
        this.Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
        this.Owner.WorldState.SetProperty(PropertyKey.FightBack, false);
        AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
        this.Owner.BlackBoard.ActionAdd((AgentAction)agentActionIdle);
        this.Action = (AgentAction)null;
    }

    /// <summary>
    /// Turns the muzzle-to-target offset by angle degrees around world up and adds the muzzle back,
    /// so a miss point stays at the target's range.
    /// </summary>
    public Vector3 GetShootDir(float angle)
    {
        Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        vector3 = Quaternion.AngleAxis(angle, Vector3.up) * vector3;
        return vector3 + this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
    }

    /// <summary>
    /// An integer roll from 1 to 99 at or below hitRate aims at the target's position. Any higher
    /// roll aims at a point rotated 1 to maxDevAngle degrees around the muzzle.
    /// </summary>
    public Vector3 ProShootPos()
    {
        Vector3 zero = Vector3.zero;
        float num = Random.Range(1, 100);
        if ((double)num >= 1.0 && (double)num <= (double)this.Owner.BlackBoard.hitRate)
        {
            zero = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position;
        }
        else
        {
            float angle = Random.Range(1f, this.Owner.BlackBoard.maxDevAngle);
            zero = this.GetShootDir(angle);
        }
        return zero;
    }

    public override bool IsActionComplete()
    {
        if (this.Owner.BlackBoard.VisibleTarget == null)
            return true;
        if (!this.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return true;
        if (!this.Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool())
            return true;
        // This check also ends the response once memory holds no valid EnemyInjuredMe fact.
        Fact validFact = this.Owner.Memory.GetValidFact(EventTypes.EnemyInjuredMe);
        return validFact == null;
    }
}
