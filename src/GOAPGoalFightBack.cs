/*
 * Decides whether the owner turns on an enemy that recently injured it, using the EnemyInjuredMe
 * memory fact and a chain of distance and angle checks against the blackboard. Every early return
 * writes BeAttacked false into the owner's world state, which IsWSSatisfiedForPlanning then reads.
 * Passing every check gives a random chance of full relevancy, and re-evaluation waits fightBackCD
 * seconds.
 */
using UnityEngine;

/// <summary>
/// FightBack goal
/// </summary>
public class GOAPGoalFightBack : GOAPGoal
{
	public GOAPGoalFightBack(Agent owner) : base(GOAPGoalType.FightBack, owner)
	{
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.BeAttacked, false);		
	}
	
	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.FightBackRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;

        Fact fact = Owner.Memory.GetValidFact(EventTypes.EnemyInjuredMe);
        if (fact != null)
        {
			Agent agent = fact.Agent;
			Agent enemy = Owner.BlackBoard.VisibleTarget;
			if (agent == enemy) {
				Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
				return; //已经看到目标了,不需要FightBack
			}

			// Facing comes from the desired rotation rather than the current transform, and the
			// vector runs from the eye to the attacker's target point.
			Vector3 forward = 	Owner.BlackBoard.Desires.Rotation * Vector3.forward;
			
			Vector3 start = 	Owner.TransformEye.position;
			
			
			Vector3 target = 	agent.TransformTarget.position - start;
			float dis = 		target.magnitude;
			// Being out of sight range or outside the field of view only rejects when the level
			// reports no enemies' target; otherwise the code falls through to the range checks.
			if (dis > Owner.BlackBoard.SightRange || Vector3.Angle(forward, target) > Owner.BlackBoard.SightFov) {
				//视野范围内有敌人,说明在和敌人战斗中
				if (LevelSys.Instance.GetEnemysTarget () == null) {
					Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
					return;
				}
			}
			
			if (dis > Owner.BlackBoard.WeaponRange) {
				Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
				return;
			}
			//过远的格子不会被攻击命中
			if (dis > Owner.BlackBoard.fightBackDis) {
				Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
				return;
			}
			
			if (Vector3.Angle(forward, target) > Owner.BlackBoard.fightBackMaxAngle) {
				Owner.WorldState.SetProperty(PropertyKey.BeAttacked, false);
				return;
			}
			// The int overload of Random.Range excludes 100, so n is 0..99 and a fightBackRate of
			// 30 gives a 30% chance.
			int n = Random.Range(0, 100);
			if (n < Owner.BlackBoard.fightBackRate) {
				GoalRelevancy = Owner.BlackBoard.GoapSetup.FightBackRelevancy;
			}
		}
	}
	
	public override void SetDisableTime()
	{
		NextEvaluationTime = Owner.BlackBoard.fightBackCD + Time.timeSinceLevelLoad;
    }

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.BeAttacked);
        return prop.GetBool ();
    }
}
