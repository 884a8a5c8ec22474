/*
 * Becomes fully relevant while the owner's LossTarget flag is true and plans toward LossTarget
 * false. It counts as satisfied for planning once the owner's SeeEnemy flag is false or unset, and
 * is re-evaluated every 0.2 seconds.
 */
using UnityEngine;

/// <summary>
/// Find target goal
/// </summary>
public class GOAPGoalFindTarget : GOAPGoal
{	
	public GOAPGoalFindTarget(Agent owner) : base(GOAPGoalType.FindTarget, owner)
	{
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.LossTarget, false);		
	}
	
	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.LossTargetRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		if (Owner.WorldState.GetProperty (PropertyKey.LossTarget).GetBool ()) {
			GoalRelevancy = Owner.BlackBoard.GoapSetup.LossTargetRelevancy;
		}	
	}
	
	public override void SetDisableTime()
	{
		NextEvaluationTime = 0.2f + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.SeeEnemy);
		// A missing SeeEnemy property counts as not seeing an enemy.
		return prop == null || prop.GetBool() == false;
	}
}
