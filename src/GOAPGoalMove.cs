/*
 * Moves the agent to its target position. The goal is relevant while the agent's world state says
 * AtTargetPos is false, and it plans toward a state where AtTargetPos is true.
 */
using UnityEngine;

/// <summary>
/// Move goal: the controls ask to move (AtTargetPos false) until they let go.
/// </summary>
public class GOAPGoalMove : GOAPGoal
{
	public GOAPGoalMove(Agent owner) : base(GOAPGoalType.Move, owner)
	{
	}

	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.AtTargetPos, true);
	}

	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.MoveRelevancy;
	}

	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.AtTargetPos);
		// An unset property leaves relevancy at 0, so the manager passes this goal over.
		if (prop != null && prop.GetBool() == false)
		{
			GoalRelevancy = Owner.BlackBoard.GoapSetup.MoveRelevancy;
		}
	}

	public override void SetDisableTime()
	{
		// For example, a MoveDelay of 0.5 at 10 s of level time gives 10.5 s as the next
		// evaluation time.
		NextEvaluationTime = Owner.BlackBoard.GoapSetup.MoveDelay + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		return worldState.GetProperty(PropertyKey.AtTargetPos).GetBool() == true;
	}
}
