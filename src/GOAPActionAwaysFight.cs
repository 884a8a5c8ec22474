/*
 * Keeps the agent fighting its visible target. Each frame it steers toward the target, keeping a
 * Move action running while the target is farther than mindis and standing once closer. It fires
 * whenever InWeaponRange is true. The moving or standing state recorded in type decides which
 * accuracy values ProShootPos uses. Activate starts moving at once, and Deactivate queues Idle and
 * releases the trigger.
 */
using UnityEngine;

//与敌人战斗时执行的动作
public class GOAPActionAwaysFight : GOAPAction
{
    /// <summary>
    /// Only while the target is farther than this is a Move action kept running; closer in,
    /// FreeMoveAction makes the agent stand.
    /// </summary>
    private float mindis = 100f;
    /// <summary>
    /// Records whether the agent is moving or standing so ProShootPos can pick the matching hit
    /// rate and deviation angle.
    /// </summary>
    private GOAPActionAwaysFight.AwayActionType type = GOAPActionAwaysFight.AwayActionType.None;
    public GOAPActionAwaysFight(Agent owner)
      : base(GOAPActionType.AwaysFight, owner)
    {
    }

    public override void InitAction()
    {
        this.WorldEffects.SetProperty(PropertyKey.SeeEnemy, false);
        this.Cost = 5f;
        this.Precedence = 30;
    }

    public override void Update()
    {
        if (this.Owner.BlackBoard.VisibleTarget != null)
        {
            Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.TransformTarget.position;
            this.Owner.BlackBoard.Desires.MoveDirection = vector3.normalized;
            if ((double)vector3.magnitude > (double)this.mindis)
            {
                // A new Move is queued only when there is none or the last one succeeded, so an
                // unfinished move is not replaced every frame.
                if (this.Action == null || this.Action.IsSuccess())
                {
                    this.type = GOAPActionAwaysFight.AwayActionType.Move;
                    this.Action = AgentActionFactory.Create(AgentActionFactory.Type.Move);
                    this.Owner.BlackBoard.ActionAdd(this.Action);
                }
            }
            else
                this.FreeMoveAction();
            WorldStateProperty property = this.Owner.WorldState.GetProperty(PropertyKey.InWeaponRange);
            if (property != null && this.Owner.BlackBoard.VisibleTarget != null)
            {
                if (this.Owner.WorldState.GetProperty(PropertyKey.InWeaponRange).GetBool())
                {
                    this.Owner.BlackBoard.Desires.WeaponTriggerOn = true;
                    // vector3 is the owner-to-target offset computed above, so the body faces the
                    // target while the fire data is refreshed each frame.
                    this.Owner.BlackBoard.Desires.Rotation.SetLookRotation(vector3.normalized);
                    this.Owner.BlackBoard.Desires.FireTargetPlace = this.ProShootPos();
                    this.Owner.BlackBoard.Desires.FireShotPos = this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
                }
                else
                    this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
            }
        }
        else
        {
            this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
            this.FreeMoveAction();
        }
    }

    public override void Activate()
    {
        base.Activate();
        if (this.Owner.BlackBoard.VisibleTarget != null)
        {
            Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.TransformTarget.position;
            this.Owner.BlackBoard.Desires.MoveDirection = vector3.normalized;
            this.Action = AgentActionFactory.Create(AgentActionFactory.Type.Move);
            this.Owner.BlackBoard.ActionAdd(this.Action);
            this.type = GOAPActionAwaysFight.AwayActionType.Move;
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

    /// <summary>
    /// Switching to standing marks any unfinished move successful and drops it, so the next
    /// far-range Update starts a fresh Move.
    /// </summary>
    private void FreeMoveAction()
    {
        this.type = GOAPActionAwaysFight.AwayActionType.Stand;
        if (this.Action == null || this.Action.IsSuccess())
            return;
        this.Action.SetSuccess();
        this.Action = (AgentAction)null;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
        this.Owner.BlackBoard.ActionAdd((AgentAction)agentActionIdle);
        this.Owner.BlackBoard.Desires.WeaponTriggerOn = false;
        this.Action = (AgentAction)null;
    }

    /// <summary>
    /// The action finishes when the target is gone, SeeEnemy is false or WeaponLoaded is false.
    /// </summary>
    public override bool IsActionComplete()
    {
        if (this.Owner.BlackBoard.VisibleTarget == null)
            return true;
        if (!this.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return true;
        return !this.Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool();
    }

    /// <summary>
    /// Rotates the muzzle-to-target vector by angle degrees about world up and re-anchors it at the
    /// muzzle. For example, a target 10 units straight ahead with angle 90 gives a point 10 units
    /// to the muzzle's right.
    /// </summary>
    public Vector3 GetShootDir(float angle)
    {
        Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        vector3 = Quaternion.AngleAxis(angle, Vector3.up) * vector3;
        return vector3 + this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
    }

    /// <summary>
    /// An integer roll from 1 to 99 at or below the hit rate aims at the target itself; otherwise
    /// the shot goes to a point turned by a random angle from 1 to the maximum. With a hit rate of
    /// 30, rolls 1 to 30 (30 of 99) aim straight. The angle is always positive, so every miss falls
    /// to the same side.
    /// </summary>
    public Vector3 ProShootPos()
    {
        float num1 = 0.0f;
        float num2 = 0.0f;
        switch (this.type)
        {
            case GOAPActionAwaysFight.AwayActionType.Move:
                num1 = this.Owner.BlackBoard.MoveHitRate;
                num2 = this.Owner.BlackBoard.MoveMaxDevAngle;
                break;
            case GOAPActionAwaysFight.AwayActionType.Stand:
                num1 = this.Owner.BlackBoard.hitRate;
                num2 = this.Owner.BlackBoard.maxDevAngle;
                break;
        }
        Vector3 zero = Vector3.zero;
        float num3 = Random.Range(1, 100);
        if ((double)num3 >= 1.0 && (double)num3 <= (double)num1)
        {
            zero = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position;
        }
        else
        {
            float angle = Random.Range(1f, num2);
            zero = this.GetShootDir(angle);
        }
        return zero;
    }

    public enum AwayActionType
    {
        Move,
        Stand,
        None,
    }
}
