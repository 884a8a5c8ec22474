/*
 * Throws a projectile at the position the visible target held at activation, after a warning
 * delay. Activate locks that position, queues and broadcasts a circular early warning, and sets a
 * fire time 1.5 s ahead with the end 0.5 s after it. Update fires once after the fire time,
 * solving the launch angle for a gravity arc. IsActionComplete ends the action at the end time, or
 * at once when no target was locked. The state field stops the throw from repeating within one
 * activation.
 */
using System;
using UnityEngine;

class GOAPActionThrowAI : GOAPAction
{

    private enum State
    {
        Waiting,
        End,
    };

    private Vector3 LockTargetPos;
    /// <summary>
    /// False when no target was visible at activation, and set false again once the throw has been
    /// attempted.
    /// </summary>
    private bool hasTargetPos;

    private float fireEndTime;
    private float endTime;
    private State state = State.Waiting;

    private readonly float _FIRE_DELAY = 1.5f;
    private readonly float _END_DELAY = 0.5f;
    public GOAPActionThrowAI(Agent owner)
        : base(GOAPActionType.AIThrow, owner)
    {
    }

    public override void InitAction()
    {
        WorldEffects.SetProperty(PropertyKey.KillTarget, true);
        WorldPreconditions.SetProperty(PropertyKey.LookingAtTarget, true);
        WorldPreconditions.SetProperty(PropertyKey.WeaponLoaded, true);
        WorldPreconditions.SetProperty(PropertyKey.InWeaponRange, true);
        Cost = 5.0f;
        Precedence = 30;
        Interruptible = false;

        // This later assignment overrides the earlier 5, so the cost is 2.
        Cost = 2.0f;

    }

    public override void Activate()
    {
        base.Activate();

        hasTargetPos = false;
        if (Owner.BlackBoard.VisibleTarget != null)
        {
            LockTargetPos = Owner.BlackBoard.VisibleTarget.Position;

            // The warning circle has a 5-unit radius on both axes, lasts 2 seconds and points from
            // the agent toward the locked position.
            var alert = AgentActionFactory.Create(AgentActionFactory.Type.EarlyWarning) as AgentActionEarlyWarning;
            alert.EarlyWarningPoint = LockTargetPos;
            alert.EarlyWarningRadiusZ = 5;
            alert.EarlyWarningRadiusX = 5;
            alert.EarlyWarningDir = LockTargetPos - Owner.Position;
            alert.EarlyWarningType = EarlyWarningType.Circle;
            alert.EarlyWarningTime = 2f;

            Owner.BlackBoard.ActionAdd(alert);
            Messenger.Broadcast("MSG_EARLYWARNING", alert);

            // Example: activation at t=10 fires at 11.5 and completes at 12.
            fireEndTime = Time.timeSinceLevelLoad + _FIRE_DELAY;
            endTime = fireEndTime + _END_DELAY;
            hasTargetPos = true;
        }
        state = State.Waiting;
    }

    public override void Update()
    {
        if (hasTargetPos && Time.timeSinceLevelLoad >= fireEndTime && state == State.Waiting)
        {
            // Switches to the weapon with this id before its shot point is read.
            Owner.WeaponComponent.ActiveWeapon(9901);

            Vector3 startPos = Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
            Vector3 targetPos = LockTargetPos;
            Vector3 fireCenter = startPos;
            //与目标点做平面 弹道抛物线计算，但要保证计算过程中该平面法向量垂直向上
            fireCenter.y = LockTargetPos.y;

            //计算水平方向的偏移量
            float offset_XZ = Vector3.Distance(fireCenter, LockTargetPos);
            //计算水平方向的单位向量
            Vector3 dir = (LockTargetPos - fireCenter).normalized;
            //计算垂直方向的偏移量
            float offset_Y = LockTargetPos.y - startPos.y;
            //计算角度
            float angle;
            // Takes the horizontal distance, the height difference, the gun's speed and a gravity
            // of 9.81. When it returns false no throw is queued, but the state still moves to End
            // below.
            if (UnGfx.CalculateGravityAngle(
                offset_XZ,
                offset_Y,
                (float)Owner.BlackBoard.GunData.curAttr.speed,
                9.81f,
                out angle))
            {
                //根据仰角 确定抛物线的角度
                Vector3 axis = new Vector3(-dir.z, 0, dir.x);
                // The axis (-z,0,x) is dir turned 90 degrees in the horizontal plane, so rotating
                // about it tilts the flat direction vertically by the solved angle.
                dir = Quaternion.AngleAxis(angle, axis) * dir;

                AgentActionUseItem act = AgentActionFactory.Create(AgentActionFactory.Type.UseItem) as AgentActionUseItem;
                act.ThrowDir = dir;
                act.ThrowFromPos = startPos;
                act.ThrowTarPos = targetPos;
                act.ActionCallTime = 0.4f;
                Action = act;
                act.Throw = true;
                Owner.BlackBoard.ActionAdd(Action);
                Owner.BlackBoard.KeepMotion = true;
            }

            // Clearing both together means the throw is attempted only once per activation.
            hasTargetPos = false;
            state = State.End;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        Owner.WorldState.SetProperty(PropertyKey.ToNearPoint, false);
    }

    public override bool ValidateAction()
    {
        if (Owner.BlackBoard.VisibleTarget == null)
            return false;
       
        return Owner.IsAlive && Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool();
    }

    public override bool IsActionComplete()
    {
        // The second test ends the action at once when no target was locked. After a throw attempt
        // the state is End, so only the end time can finish it.
        if (Time.timeSinceLevelLoad >= endTime)
            return true;
        else if (!hasTargetPos && state != State.End)
            return true;

        return false;
    }
}
