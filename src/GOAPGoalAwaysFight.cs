/*
 * Scores a goal that is fully relevant whenever the owner's world state says an enemy is seen, and
 * plans toward a state where SeeEnemy is false. Both relevancy and planning satisfaction read the
 * owner's current SeeEnemy flag.
 */
using UnityEngine;

/// <summary>
/// GOAPGoalAwaysFight
/// </summary>
public class GOAPGoalAwaysFight : GOAPGoal
{
	public GOAPGoalAwaysFight(Agent owner) : base(GOAPGoalType.AwaysFight, owner)
	{
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.SeeEnemy, false);
	}
	
	public override float GetMaxRelevancy()
	{
        return Owner.BlackBoard.GoapSetup.AwaysFightRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		if (Owner.WorldState.GetProperty (PropertyKey.SeeEnemy).GetBool () ) {
			GoalRelevancy = Owner.BlackBoard.GoapSetup.AwaysFightRelevancy;
		}
	}
	
	public override void SetDisableTime()
	{
		// Re-evaluated every 0.2 seconds of level time, with no tunable delay.
		NextEvaluationTime = 0.2f + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.SeeEnemy);
		return prop.GetBool();
    }
}
