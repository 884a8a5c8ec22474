/*
 * Clears a requested animation. The goal is relevant while PlayAnim is true in the agent's world
 * state, and a plan counts only if PlayAnim is false once its actions' effects are applied.
 */
using UnityEngine;

/// <summary>
/// Play anim goal: an animation was asked for (PlayAnim true, its name in Desires.AnimName).
/// </summary>
public class GOAPGoalPlayAnim : GOAPGoal
{
	public GOAPGoalPlayAnim(Agent owner) : base(GOAPGoalType.PlayAnim, owner)
	{
	}

	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.PlayAnim, false);
	}

	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.PlayAnimRelevancy;
	}

	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.PlayAnim);
		// Only an explicit true counts, and an unset property gives relevancy 0.
		if (prop != null && prop.GetBool())
		{
			GoalRelevancy = Owner.BlackBoard.GoapSetup.PlayAnimRelevancy;
		}
	}

	public override void SetDisableTime()
	{
		// For example, a PlayAnimDelay of 2 at 30 s of level time gives 32 s.
		NextEvaluationTime = Owner.BlackBoard.GoapSetup.PlayAnimDelay + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		return worldState.GetProperty(PropertyKey.PlayAnim).GetBool() == false;
	}
}
