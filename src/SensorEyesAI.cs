/*
 * Vision sensor for an AI agent that watches one enemy: the level's current owner or, if there is
 * none, the local player's agent. Each Update while the blackboard is not stopped first clears all
 * sight flags through Reset. It then tests sight range and field of view, weapon and melee range,
 * and line of sight by raycast, writing only the flags that hold. Sightings and losses become
 * EnemySee and EnemyLost facts in the owner's memory through SendSeeEvent and SendLostEvent. While
 * the blackboard is stopped, the sensor instead arms a random wait before scanning again.
 */
using UnityEngine;

/// <summary>
/// 看到敌人，根据视野范围计算是否看到敌人
/// 输出参数：看到敌人、击中敌人、射击冒犯敌人、敌人看向我、完全一致前向
/// </summary>
public class SensorEyesAI : SensorBase
{
    public float fieldOfView;           // 视野范围角度
    private Agent enemy;                // 敌人对象
    /// <summary>
    /// Latches once a blocked enemy has been reported as seen, so the next blocked frame reports it
    /// lost instead. It is cleared whenever the blackboard is stopped.
    /// </summary>
    private bool isSeeEnemy;            // 是否盯住敌人
    public SensorEyesAI(Agent agent) : base(agent)
    {
        fieldOfView = 120f;
        Owner.BlackBoard.VisibleTarget = null;
        //初始
        Owner.WorldState.SetProperty(PropertyKey.WaitTime, Random.Range(0f, 1f));  //随机等待0-1秒再进行侦察
        Owner.WorldState.SetProperty(PropertyKey.Wait, true);
    }
    /// <summary>
    /// Called at the start of every active Update, so each flag starts false every frame. The enemy
    /// is re-resolved each time, so a change of level owner is picked up on the next frame.
    /// </summary>
    public override void Reset()
    {
        Owner.WorldState.SetProperty(PropertyKey.SeeEnemy, false);
        Owner.WorldState.SetProperty(PropertyKey.LookingAtTarget, false);
        Owner.WorldState.SetProperty(PropertyKey.AheadOfEnemy, false);
        Owner.WorldState.SetProperty(PropertyKey.EnemyLookingAtMe, false);
        Owner.WorldState.SetProperty(PropertyKey.InWeaponRange, false);
        Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, false);
        Owner.WorldState.SetProperty(PropertyKey.InMeleeRange, false);
        Owner.BlackBoard.VisibleTarget = null;
        enemy = LevelSys.Instance.GetCurOwner();
        if (enemy == null)
        {
            enemy = Player.LocalInstance.Owner;
        }
    }
    public override void Update()
    {
        if (!Owner.BlackBoard.Stop)
        {
            Reset();
            if (enemy != null && enemy.IsAlive)
            {
                Vector3 forward = Owner.BlackBoard.Desires.Rotation * Vector3.forward;
                var transformPos = Owner.TransformEye.position;
                var myPos = enemy.TransformTarget.position - transformPos;
                var myDistance = myPos.magnitude;
                Owner.BlackBoard.DistanceToTarget = myDistance;
                myPos.Normalize();

                //超视野范围，丢失该人物
                if (myDistance > Owner.BlackBoard.SightRange || Vector3.Angle(forward, myPos) > Owner.BlackBoard.SightFov)
                {
                    if(LevelSys.Instance.GetEnemysTarget() == null)
                    {
                        //歪头丢失消息
                        SendLostEvent(enemy);

                        //不在警戒范围内
                        Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, true);
                        return;
                    }
                }


                //不在警戒范围内
                Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, false);

                //在 武器攻击范围内
                if (myDistance < Owner.BlackBoard.WeaponRange)
                {
                    Owner.WorldState.SetProperty(PropertyKey.InWeaponRange, true);
                }

                //在 近战攻击范围内
                if (myDistance < Owner.BlackBoard.MeleeRange)
                {
                    Owner.WorldState.SetProperty(PropertyKey.InMeleeRange, true);
                }

                myPos.Normalize();
                // Any collider on CheckLostMask between eye and target counts as a blocker, with
                // triggers ignored. Hits are written into the shared UnGfx.rayHits buffer, and
                // only the hit count is used.
                var blockCount = Physics.RaycastNonAlloc(transformPos, myPos, UnGfx.rayHits, myDistance, ObjectLayerMask.CheckLostMask, QueryTriggerInteraction.Ignore);
                if (blockCount > 0)      //被挡住了
                {                   
                    // The first blocked frame after the latch is cleared still counts as a
                    // sighting. An enemy that has just stepped behind cover is therefore reported
                    // seen once before it is reported lost.
                    if (!isSeeEnemy)      //重新定位到敌人
                    {
                        Owner.BlackBoard.VisibleTargetPosition = enemy.transform.position;
                        SendSeeEvent(enemy);
                        isSeeEnemy = true;
                        return;
                    }

                    if (LevelSys.Instance != null
                        && LevelSys.Instance.GetEnemysTarget() != null)
                    {
                        // While the level has an enemies' target, the latch follows that target's
                        // liveness. A dead target makes the next blocked frame report a sighting
                        // again.
                        isSeeEnemy = LevelSys.Instance.GetEnemysTarget().IsAlive;
                    }

                    //歪头丢失消息
                    Owner.BlackBoard.VisibleTargetPosition = enemy.transform.position;
                    SendLostEvent(enemy);
                    //追击走开的敌人                    
                    Owner.BlackBoard.VisibleTarget = enemy;
                    // Overrides the distance check above, so a blocked target is never reported as
                    // in weapon range.
                    Owner.WorldState.SetProperty(PropertyKey.InWeaponRange, false);
                    return;
                }
                SendSeeEvent(enemy);
                if (Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
                {
                    Owner.BlackBoard.VisibleTarget = enemy;
                    //在视野范围10度以内
                    if (Vector3.Angle(forward, myPos) < 10)
                    {
                        Owner.WorldState.SetProperty(PropertyKey.LookingAtTarget, true);
                    }
                    
                    if (Vector3.Angle(enemy.Forward, -myPos) < 10)
                    {
                        Owner.WorldState.SetProperty(PropertyKey.EnemyLookingAtMe, true);
                    }
                    var angle = Vector3.Angle(myPos, enemy.Forward);
                    // Vector3.Angle returns 0 to 180, so this holds when the enemy faces within 45
                    // degrees of straight toward me. EnemyLookingAtMe above is the same test
                    // narrowed to 10 degrees.
                    if (angle > 135 && angle < 225)
                    {
                        Owner.WorldState.SetProperty(PropertyKey.AheadOfEnemy, true);
                    }
                }
            }
        }
        else
        {
            // Clearing the latch means the first blocked frame after resuming is again reported as
            // a sighting.
            isSeeEnemy = false;
            Owner.WorldState.SetProperty(PropertyKey.Wait, true);
            Owner.WorldState.SetProperty(PropertyKey.WaitTime, Random.Range(0f, 1f));  //随机等待0-1秒再进行侦察
        }
    }
    /// <summary>
    /// Acts only on a seen-to-lost transition: without an existing EnemySee fact nothing happens,
    /// so repeated out-of-sight frames add no further lost facts. The lost fact lives 180 and is
    /// delayed by a random 0.2 to 0.6.
    /// </summary>
    private void SendLostEvent(Agent target)
    {
        if (Owner.Memory.GetFact(EventTypes.EnemySee) != null)
        {
            Owner.Memory.RemoveFact(EventTypes.EnemySee);
            Fact lost = FactFactory.Create(EventTypes.EnemyLost);
            lost.Agent = target;
            lost.Position = target.Position;
            lost.LiveTime = 180f;
            lost.Delay = Random.Range(0.2f, 0.6f);
            Owner.AddFactToMemory(lost);
        }
    }
    /// <summary>
    /// Runs on every seeing frame. It replaces any EnemyLost fact with a fresh EnemySee fact that
    /// has no delay and a lifetime of 100, then raises SeeEnemy.
    /// </summary>
    private void SendSeeEvent(Agent target)
    {
        Owner.Memory.RemoveFact(EventTypes.EnemyLost);
        Fact see = FactFactory.Create(EventTypes.EnemySee);
        see.Position = target.Position;
        see.Delay = 0f;
        see.LiveTime = 100f;
        see.Agent = target;
        Owner.AddFactToMemory(see);
        Owner.WorldState.SetProperty(PropertyKey.SeeEnemy, true);
    }
}
