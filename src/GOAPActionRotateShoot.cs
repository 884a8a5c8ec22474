/*
 * Strafes sideways around the visible target while firing a burst of up to ten rounds. Activate
 * fixes minClipNum, the clip count at which the burst ends. Activate and Update both queue a Move
 * along GetRotateDir and fire while InWeaponRange is true, using the moving hit rate and deviation
 * angle. The strafe side is re-rolled once more than changeDirTime seconds have passed. The action
 * completes when the enemy is unseen, the weapon is unloaded, or the clip drops to minClipNum.
 */
using UnityEngine;

//与敌人战斗时执行的动作
public class GOAPActionRotateShoot : GOAPAction
{
    /// <summary>
    /// Rounds to spend in one activation; Activate sets it to 10.
    /// </summary>
    private float rotateShootNum;
    private float minClipNum;
    /// <summary>
    /// Seconds a chosen strafe side is held before GetRotateDir re-rolls it; setDirTime records
    /// when the last roll happened.
    /// </summary>
    private float changeDirTime = 0.6f;
    private float setDirTime;
    private Vector3 dir;

    public GOAPActionRotateShoot(Agent owner)
      : base(GOAPActionType.RotateShoot, owner)
    {
    }

    public override void InitAction()
    {
        this.WorldEffects.SetProperty(PropertyKey.RotateShoot, false);
        this.Cost = 5f;
        this.Precedence = 30;
    }

    public override void Update()
    {
        if (this.Owner.BlackBoard.VisibleTarget != null)
        {
            this.Owner.BlackBoard.Desires.MoveDirection = this.GetRotateDir();
            // A fresh Move action is created and queued on every Update call, right after
            // MoveDirection is refreshed.
            this.Action = AgentActionFactory.Create(AgentActionFactory.Type.Move);
            this.Owner.BlackBoard.ActionAdd(this.Action);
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
        this.rotateShootNum = 10f;
        // For example, 25 rounds in the clip gives a minClipNum of 15, so the burst ends after 10
        // shots. With 6 rounds the value is floored at 0, and the burst runs until the clip is
        // empty.
        if ((int)this.Owner.BlackBoard.GunData.AmmoInClip <= (double)this.rotateShootNum)
            this.minClipNum = 0.0f;
        else
            this.minClipNum = (float)(int)this.Owner.BlackBoard.GunData.AmmoInClip - this.rotateShootNum;
        if (this.Owner.BlackBoard.VisibleTarget != null)
        {
            this.Owner.BlackBoard.Desires.MoveDirection = this.GetRotateDir();
            this.Action = AgentActionFactory.Create(AgentActionFactory.Type.Move);
            this.Owner.BlackBoard.ActionAdd(this.Action);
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
    }

    public override void Deactivate()
    {
        base.Deactivate();
        AgentActionIdle agentActionIdle = AgentActionFactory.Create(AgentActionFactory.Type.Idle) as AgentActionIdle;
        this.Owner.BlackBoard.ActionAdd((AgentAction)agentActionIdle);
        this.Action = (AgentAction)null;
    }

    public override bool IsActionComplete()
    {
        if (!this.Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
            return true;
        if (!this.Owner.WorldState.GetProperty(PropertyKey.WeaponLoaded).GetBool())
            return true;
        return (int)this.Owner.BlackBoard.GunData.AmmoInClip <= (double)this.minClipNum;
    }

    /// <summary>
    /// Takes the direction to the target and, once more than changeDirTime has passed since the
    /// last roll, rotates it by +90 or -90 degrees about world up. Random.Range(1, 3) returns 1 or
    /// 2, so each side has equal odds. Between rolls the stored side is reused even if the target
    /// moves. Until the first roll, which comes after 0.6 s of level time, dir is still the zero
    /// vector.
    /// </summary>
    public Vector3 GetRotateDir()
    {
        Vector3 vector3 = (this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - ((Component)this.Owner).transform.position).normalized * 5f;
        if ((double)Time.timeSinceLevelLoad - (double)this.setDirTime > (double)this.changeDirTime)
        {
            float num = (float)Random.Range(1, 3);
            if ((double)num == 1.0)
                this.dir = Quaternion.AngleAxis(90f, Vector3.up) * vector3;
            else
                this.dir = Quaternion.AngleAxis(-90f, Vector3.up) * vector3;
            this.setDirTime = Time.timeSinceLevelLoad;
        }
        return this.dir.normalized;
    }

    public Vector3 GetShootDir(float angle)
    {
        Vector3 vector3 = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position - this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
        vector3 = Quaternion.AngleAxis(angle, Vector3.up) * vector3;
        return vector3 + this.Owner.WeaponComponent.GetCurrentWeapon().ShotTransform.position;
    }

    /// <summary>
    /// Rolls 1 to 99. A roll at or below MoveHitRate aims straight at the target; otherwise
    /// GetShootDir gives a point turned 1 to MoveMaxDevAngle degrees around the muzzle.
    /// </summary>
    public Vector3 ProShootPos()
    {
        Vector3 zero = Vector3.zero;
        float num = Random.Range(1, 100);
        if ((double)num >= 1.0 && (double)num <= (double)this.Owner.BlackBoard.MoveHitRate)
        {
            zero = this.Owner.BlackBoard.VisibleTarget.TransformTarget.position;
        }
        else
        {
            float angle = Random.Range(1f, this.Owner.BlackBoard.MoveMaxDevAngle);
            zero = this.GetShootDir(angle);
        }
        return zero;
    }
}
