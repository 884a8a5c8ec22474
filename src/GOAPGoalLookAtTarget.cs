/*
 * Turns the owner toward the most dangerous enemy once it has reached its target position but is
 * not yet looking at the target. Relevancy grows with the angle between the owner's forward and
 * the enemy direction, capped by the configured maximum. The goal ends when the owner looks at the
 * target or its plan finishes.
 */
using UnityEngine;

/// <summary>
/// Look at target goal
/// </summary>
public class GOAPGoalLookAtTarget : GOAPGoal
{	
	public GOAPGoalLookAtTarget(Agent agent) : base(GOAPGoalType.LookAtTarget, agent)
	{
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.LookingAtTarget, true);
	}
		
	public override float GetMaxRelevancy()
	{
        return Owner.BlackBoard.GoapSetup.LookAtTargetRelevancy;
	}
	
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		if (Owner.WorldState.GetProperty(PropertyKey.LookingAtTarget).GetBool() == false &&
		    Owner.WorldState.GetProperty(PropertyKey.AtTargetPos).GetBool() == true)
		{
			if (Owner.BlackBoard.DangerousEnemy != null) {            
				Vector3 direction = Owner.BlackBoard.DangerousEnemy.Position - Owner.Position;
				// Each degree adds 0.01, so a 45° turn gives 0.45, while a 15° turn gives 0.15,
				// which the next check zeroes.
				GoalRelevancy = Mathf.Min(Owner.BlackBoard.GoapSetup.LookAtTargetRelevancy, Vector3.Angle(Owner.Forward, direction.normalized) * 0.01f);            
				if (GoalRelevancy < 0.2f)
				{
					GoalRelevancy = 0.0f;
				}
			}
		}
    }
	
	public override void SetDisableTime()
	{
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.LookAtTargetDelay + Time.timeSinceLevelLoad;
    }
	
	public override bool IsSatisfied()
	{
        return Owner.WorldState.GetProperty(PropertyKey.LookingAtTarget).GetBool() || IsPlanFinished(); // или нет плана бежать некуда
	}
	
	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
        return worldState.GetProperty(PropertyKey.LookingAtTarget).GetBool();
    }
}
