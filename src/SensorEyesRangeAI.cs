/*
 * Vision sensor for an AI agent that watches a fixed cone around the direction its eye faced at
 * the first Reset, rather than its current facing. Each active Update resets the sight flags and
 * re-resolves the enemy as the level's current owner or the local player's agent. It then applies
 * distance, cone, weapon and melee range, and raycast checks, turning the results into EnemySee or
 * EnemyLost facts. There is no stopped branch: while stopped, the flags keep the values from the
 * last active update.
 */
using UnityEngine;

public class SensorEyesRangeAI : SensorBase
{
    private Agent enemy;                // 敌人对象
    /// <summary>
    /// Captured from TransformEye.forward on the first Reset, while it is still zero, and never
    /// changed afterwards; the view cone is measured from it.
    /// </summary>
    private Vector3 birthForward;
    /// <summary>
    /// Half-angle in degrees of the cone around birthForward.
    /// </summary>
    private float viewAngle;            //在面向区域的视线范围，真AI

    public SensorEyesRangeAI(Agent agent) : base(agent)
    {
        Owner.BlackBoard.VisibleTarget = null;
        viewAngle = 60f;
    }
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
        if(birthForward == Vector3.zero)
        {
            birthForward = Owner.TransformEye.forward;
        }        
    }

    public override void Update()
    {
        if (!Owner.BlackBoard.Stop)
        {
            Reset();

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
                    float dis = Vector3.Angle(birthForward, myPos);
                    // && binds tighter than ||, so this reads: (too far or nearer than 10, and no
                    // enemies' target) or outside the cone. Example: an enemy 8 away is lost only
                    // when the level has no enemies' target, while one 70 degrees from
                    // birthForward is lost regardless.
                    if ((myDistance > Owner.BlackBoard.SightRange || myDistance < 10) 
                        && LevelSys.Instance.GetEnemysTarget() == null
                        || (dis > viewAngle || dis < -1 * viewAngle))
                    {
                        //歪头丢失消息
                        SendLostEvent(enemy);

                        //不在警戒范围内
                        Owner.WorldState.SetProperty(PropertyKey.InPatrolRange, true);
                        return;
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
                    var blockCount = Physics.RaycastNonAlloc(transformPos, myPos, UnGfx.rayHits, myDistance, ObjectLayerMask.CheckLostMask, QueryTriggerInteraction.Ignore);
                    
                    // A blocked ray is ignored while the level has an enemies' target. That case
                    // takes the seeing branch below even through cover.
                    if (blockCount > 0 && LevelSys.Instance.GetEnemysTarget() == null)      //被挡住了
                    {
                        //歪头丢失消息
                        SendLostEvent(enemy);
                    }
                    else
                    {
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
                            // Vector3.Angle is at most 180, so this holds when the enemy faces
                            // within 45 degrees of straight toward me.
                            if (angle > 135 && angle < 225)
                            {
                                Owner.WorldState.SetProperty(PropertyKey.AheadOfEnemy, true);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts only on a seen-to-lost transition, since it requires an existing EnemySee fact to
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
    }
    /// <summary>
    /// Replaces any EnemyLost fact with a new, immediate EnemySee fact lasting 100, and raises
    /// SeeEnemy.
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
