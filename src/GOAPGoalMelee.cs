/*
 * Plans toward KillTarget true when a target is visible and the owner can melee, scaling relevancy
 * by rage. Activating clears fear, turns on looking at the target and pins relevancy at its
 * maximum. Deactivating clears rage, so the goal scores zero until rage climbs back to 15.
 */
using UnityEngine;

/// <summary>
/// Melee goal
/// </summary>
class GOAPGoalMelee : GOAPGoal
{
	public GOAPGoalMelee(Agent agent) : base(GOAPGoalType.Melee, agent)
    {                
		FailChance = 10;
		DisabledForEverybodyDelay = 2f;
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.KillTarget, true);
	}
	
	public override bool Activate(GOAPPlan plan)
	{
        GoalRelevancy = Owner.BlackBoard.GoapSetup.MeleeRelevancy;
		Owner.BlackBoard.SetFear(0);
		Owner.BlackBoard.Desires.LookAtTarget = true;
		return base.Activate(plan);
	}
	
	public override void Deactivate()
	{
		Owner.BlackBoard.SetRage(0.0f);
		base.Deactivate();
	}
	
	public override float GetMaxRelevancy()
	{
        return Owner.BlackBoard.GoapSetup.MeleeRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;		
		if (Owner.BlackBoard.VisibleTarget != null &&
		    Owner.CanMelee() == true)
		{		 
			float rageMax = 1.0f;
			// Rage is on a 0-100 scale here: a rage of 60 gives 0.6 times MeleeRelevancy, a rage
			// of 10 gives 0.1 and stays at zero, and the clamp caps any rage above 100 at 1.
			rageMax *= Owner.BlackBoard.Rage / 100f;
			
            if (rageMax >= 0.15f)
			{
				rageMax = Mathf.Clamp(rageMax, 0.0f, 1.0f);
                GoalRelevancy = Owner.BlackBoard.GoapSetup.MeleeRelevancy *rageMax;
			}
		}
	}
	
	public override void SetDisableTime()
	{
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.MeleeDelay + Time.timeSinceLevelLoad + Random.Range(0f, 0.6f);
    }
	
	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
        return worldState.GetProperty(PropertyKey.KillTarget).GetBool() == true;
    }
}
