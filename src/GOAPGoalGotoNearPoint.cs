/*
 * Plans toward ToNearPoint true and is fully relevant only while the owner is looking at its
 * target. Activate and Deactivate add nothing to the base behavior.
 */
using UnityEngine;

/// <summary>
/// GOAP Goto random near point goal
/// </summary>
class GOAPGoalGotoNearPoint : GOAPGoal
{
	public GOAPGoalGotoNearPoint(Agent agent) : base(GOAPGoalType.GotoRandomNearPoint, agent)
    {		
		FailChance = 10;
		DisabledForEverybodyDelay = 2f;
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.ToNearPoint, true);
	}
	
	public override bool Activate(GOAPPlan plan)
	{	
		return base.Activate(plan);
	}
	
	public override void Deactivate()
	{	
		base.Deactivate();
	}
	
	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.ToNearPointRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		if (Owner.WorldState.GetProperty(PropertyKey.LookingAtTarget).GetBool() == true)
		{
            GoalRelevancy = Owner.BlackBoard.GoapSetup.ToNearPointRelevancy;
		}
	}

    public override void SetDisableTime()
    {
        // The random term spreads re-evaluation: with a ToNearPointDelay of 3, the next check
        // falls between 3.4 and 4.0 seconds from now.
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.ToNearPointDelay + Time.timeSinceLevelLoad + Random.Range(0.4f, 1f);
    }

    public override bool IsWSSatisfiedForPlanning(WorldState worldState)
    {
        // Reads the planner's state, so a plan succeeds once its simulated ToNearPoint becomes
        // true.
        return worldState.GetProperty(PropertyKey.ToNearPoint).GetBool() == true;
    }
}
