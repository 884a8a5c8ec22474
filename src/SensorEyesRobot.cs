/*
 * Vision sensor that lets an AI agent choose among several hostile agents and track one of them.
 * Each active Update clears the sight flags, picks a target with FindClosestEnemy, then runs
 * range, view and raycast checks, adding EnemySee or EnemyLost facts and setting SeeEnemy,
 * RotateShoot or LossTarget. FindClosestEnemy keeps the current target between scans, prefers
 * whoever injured the agent while FightBack is set, and otherwise rescans at most once per
 * ChangeTargetDelay, favouring targets it can see. With no living target, the agent is flagged as
 * in patrol range and as having lost its target.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 看到敌人，根据视野范围计算是否看到敌人
/// 输出参数：看到敌人、击中敌人、射击冒犯敌人、敌人看向我、完全一致前向
/// </summary>
public class SensorEyesRobot : SensorBase
{
    public float fieldOfView;       // 视野范围角度
    /// <summary>
    /// Current target. FindClosestEnemy starts from it, so it persists across frames until a rescan
    /// or a fight-back replaces it.
    /// </summary>
    private Agent enemy;            // 敌人对象
    /// <summary>
    /// Time.time of the last rescan. Because it starts at 0, the first rescan can happen once
    /// Time.time reaches ChangeTargetDelay.
    /// </summary>
    private float lastGuardTime;    // 转换目标的时间
    /// <summary>
    /// Together with curTarget, makes the first blocked frame for each newly chosen target count as
    /// a sighting; later blocked frames for the same target count as lost.
    /// </summary>
    private bool bFirst = true;
    private Agent curTarget;
    public SensorEyesRobot(Agent agent) : base(agent)
    {
        fieldOfView = 120f;
        Owner.BlackBoard.VisibleTarget = null;
    }
    /// <summary>
    /// Also clears LossTarget and RotateShoot, which only this sensor's see and lost events set
    /// again.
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
        Owner.WorldState.SetProperty(PropertyKey.LossTarget, false);
        Owner.WorldState.SetProperty(PropertyKey.RotateShoot, false);
        Owner.BlackBoard.VisibleTarget = null;
    }
    public override void Update()
    {
        if (!Owner.BlackBoard.Stop)
        {
            Reset();
            enemy = FindClosestEnemy();

            if (enemy != null)
            {
                if (enemy.IsAlive)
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
                        // Being out of range or out of view counts as lost only while the level
                        // has no enemies' target; otherwise the checks below continue.
                        if( LevelSys.Instance.GetEnemysTarget() == null)
                        {
                            Owner.BlackBoard.VisibleTargetPosition = enemy.transform.position;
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

                    var blockCount = Physics.RaycastNonAlloc(transformPos, myPos, UnGfx.rayHits, myDistance, ObjectLayerMask.CheckLostMask, QueryTriggerInteraction.Ignore);
                    // A blocked ray is ignored while the level has an enemies' target, and the
                    // frame falls through to a sighting.
                    if (blockCount > 0 && LevelSys.Instance.GetEnemysTarget() == null)      //被挡住了
                    {
                        // Example: after switching from enemy A to enemy B behind cover, curTarget
                        // is still A, so B is reported seen once and remembered. The next blocked
                        // frame for B reports it lost.
                        if (bFirst || curTarget != enemy)
                        {
                            Owner.BlackBoard.VisibleTargetPosition = enemy.transform.position;
                            SendSeeEvent(enemy);
                            bFirst = false;
                            curTarget = enemy;
                            return;
                        }

                        //歪头丢失消息
                        Owner.BlackBoard.VisibleTargetPosition = enemy.transform.position;
                        SendLostEvent(enemy);
                        //追击走开的敌人                    
                        Owner.BlackBoard.VisibleTarget = enemy;
                        Owner.WorldState.SetProperty(PropertyKey.InWeaponRange, false);
                        Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, true);
                        return;
                    }
                    myPos.Normalize();
                    SendSeeEvent(enemy);
                    if (Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
                    {
                        Owner.BlackBoard.VisibleTarget = enemy;
                        Owner.BlackBoard.VisibleTargetPosition = enemy.transform.position;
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
                        if (angle > 135 && angle < 225)
                        {
                            Owner.WorldState.SetProperty(PropertyKey.AheadOfEnemy, true);
                        }
                    }
                    return;
                }
            }
            // Reached only when there is no target or it is dead; every path with a living target
            // returns earlier.
            Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, true);
            Owner.WorldState.SetProperty(PropertyKey.LossTarget, true);
        }
    }
    /// <summary>
    /// Always raises LossTarget, but adds an EnemyLost fact only when an EnemySee fact exists to
    /// replace.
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
        Owner.WorldState.SetProperty(PropertyKey.LossTarget, true);
    }
    /// <summary>
    /// Besides adding the EnemySee fact, clears LossTarget and raises RotateShoot.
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
        Owner.WorldState.SetProperty(PropertyKey.LossTarget, false);
        Owner.WorldState.SetProperty(PropertyKey.RotateShoot, true);
    }
    
    /// <summary>
    /// Returns the current target unchanged unless a fight-back or a rescan selects another one. It
    /// may return null when there is no current target and no rescan runs.
    /// </summary>
    private Agent FindClosestEnemy()    //这里会造成丢失目标重新定位，machine设定，最近目标设定，行为同步问题
    {
        Agent ret = enemy;
        // While FightBack is set, a valid EnemyInjuredMe fact overrides everything: its agent
        // becomes the target immediately, without waiting for the rescan delay.
        bool bNear = Owner.WorldState.GetProperty(PropertyKey.FightBack).GetBool();
        Fact fact = Owner.Memory.GetValidFact(EventTypes.EnemyInjuredMe);
        if (bNear && fact != null)
        {
            ret = fact.Agent;
            return ret;
        }

        float dt = Time.time - lastGuardTime;
        bool inSightFov = false;
        // Rescans only when ChangeTargetDelay seconds have passed since the last rescan and
        // SeeEnemy reads false.
        if (dt >= Owner.BlackBoard.GoapSetup.ChangeTargetDelay && !Owner.WorldState.GetProperty(PropertyKey.SeeEnemy).GetBool())
        {
            List<Agent> enemies = GameZone.Instance.Enemies;
            float curDistance = float.MaxValue;
            lastGuardTime = Time.time;
            // The hero, if alive and hostile, is the baseline candidate, and its squared distance
            // and visibility seed the comparison. Otherwise curDistance stays at float.MaxValue,
            // so the first hostile enemy wins on distance.
            var hero = LevelSys.Instance.GetHero();
            if (hero.IsAlive && !hero.IsFriend(Owner))
            {
                curDistance = (Owner.Position - hero.Position).sqrMagnitude;
                ret = hero;
                if (EnmeyInMySight(hero))
                {
                    inSightFov = true;
                }
            }
            // Visibility outranks distance. A visible candidate replaces a hidden one even if it
            // is farther away. A closer visible candidate replaces a visible one only at under
            // half its squared distance, about 0.71 of the distance: with the current target
            // visible at 10 (100), a visible enemy at 8 (64) does not switch, but one at 7 (49)
            // does. A closer hidden enemy replaces only a hidden current target.
            for (int i = 0, len = enemies.Count; i < len; i++)
            {
                Agent enemy = enemies[i];
                if (enemy.IsAlive && !enemy.IsFriend(Owner))
                {
                    Vector3 dir = Owner.Position - enemy.Position;
                    if (dir.sqrMagnitude < curDistance)
                    {
                        if (EnmeyInMySight(enemy))
                        {
                            if (inSightFov && dir.sqrMagnitude < curDistance / 2f)
                            {
                                ret = enemies[i];
                                curDistance = dir.sqrMagnitude;
                                inSightFov = true;
                            }
                            else if (!inSightFov)
                            {
                                ret = enemies[i];
                                curDistance = dir.sqrMagnitude;
                                inSightFov = true;
                            }
                        }
                        else if(!inSightFov)        //如果选定的目标没在视野中，继续找视野中的目标
                        {
                            inSightFov = false;
                            ret = enemies[i];
                            curDistance = dir.sqrMagnitude;
                        }
                    }
                    else if (!inSightFov && EnmeyInMySight(enemy))
                    {
                        inSightFov = true;
                        ret = enemies[i];
                        curDistance = dir.sqrMagnitude;
                    }
                }
            }
        }
        return ret;
    }
    //射线检测判断敌人是否在视线范围内
    public bool EnmeyInMySight(Agent enemy)
    {
        Vector3 transformPos = Owner.TransformEye.position;
        Vector3 myPos = enemy.TransformTarget.position - transformPos;
        float myDistance = myPos.magnitude;
        Vector3 forward = Owner.BlackBoard.Desires.Rotation * Vector3.forward;
        if(myDistance > Owner.BlackBoard.SightRange || Vector3.Angle(forward, myPos) > Owner.BlackBoard.SightFov)
        {
            if (LevelSys.Instance.GetEnemysTarget() == null)
            {
                return false;
            }
        }
        var blockCount = Physics.RaycastNonAlloc(transformPos, myPos, UnGfx.rayHits, myDistance, ObjectLayerMask.CheckLostMask, QueryTriggerInteraction.Ignore);
        if(blockCount > 0)      //被挡住了
        {
            return false;
        }
        return true;
    }
}
