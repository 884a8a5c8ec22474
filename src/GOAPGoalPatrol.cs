/*
 * Plans toward InPatrolRange false and is fully relevant only when the owner uses the Motion
 * motion type, its InPatrolRange flag is true or unset, and its NavMeshAgent is disabled.
 * Re-evaluation waits PatrolDelay seconds.
 */
using UnityEngine;

/// <summary>
/// Patrol goal
/// </summary>
public class GOAPGoalPatrol : GOAPGoal
{	
	public GOAPGoalPatrol(Agent owner) : base(GOAPGoalType.Patrol, owner)
	{
	}
	
	public override void InitPlanning(WorldState startState, WorldState goalState)
	{		
		goalState.SetProperty(PropertyKey.InPatrolRange, false);
	}
		
	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.PatrolRelevancy;
	}
	
    
	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
        
		if (Owner.BlackBoard.MotionType != MotionType.Motion)
		{
			return;
		}
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.InPatrolRange);
		// An unset InPatrolRange property does not block the goal; only an explicit false does.
		if (prop != null && prop.GetBool() == false)
		{
			return;
		}
		if (Owner.NavMeshAgent.enabled == true)
		{
			return; //<--- goal is busy now
		}
		GoalRelevancy = Owner.BlackBoard.GoapSetup.PatrolRelevancy;
	}
	
	public override void SetDisableTime()
	{
        NextEvaluationTime = Owner.BlackBoard.GoapSetup.PatrolDelay + Time.timeSinceLevelLoad;
    }


	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		WorldStateProperty prop = worldState.GetProperty(PropertyKey.InPatrolRange);
        // Unlike relevancy, planning needs the property to be set and false; an unset property
        // does not count as satisfied.
        return prop != null && prop.GetBool() == false;
    }
}
