/*
 * Plans toward Wait false and is fully relevant unless the owner's Wait flag is explicitly false,
 * so an unset flag still counts. Activate and Deactivate only defer to the base class.
 */
using UnityEngine;

/// <summary>
/// Wait goal
/// </summary>
class GOAPGoalWait : GOAPGoal
{
	public GOAPGoalWait(Agent agent) : base(GOAPGoalType.Wait, agent)
    {		
		FailChance = 10;
		DisabledForEverybodyDelay = 2f;
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.Wait, false);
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
		return Owner.BlackBoard.GoapSetup.waitRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.Wait);
		if (prop != null && prop.GetBool() == false)
		{
            return;
		}
        GoalRelevancy = Owner.BlackBoard.GoapSetup.waitRelevancy;
	}

    public override void SetDisableTime()
    {
        // With a WaitDelay of 2, the next evaluation lands 2.4 to 3.0 seconds from now, so agents
        // do not re-evaluate in lockstep.
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.WaitDelay + Time.timeSinceLevelLoad + Random.Range(0.4f, 1f);
    }

    public override bool IsWSSatisfiedForPlanning(WorldState worldState)
    {
		WorldStateProperty prop = worldState.GetProperty(PropertyKey.Wait);
		// Planning needs the property to be present and false.
		return prop != null && prop.GetBool() == false;
    }
}
