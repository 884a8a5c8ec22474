/*
 * Clears a requested gadget throw the same way: it is relevant while UseGadget is true and plans
 * toward UseGadget false. Its relevancy, maximum and delay come from the world-object settings.
 */
using UnityEngine;

/// <summary>
/// Use gadget goal: a throw was asked for (UseGadget true). Uses the world-object settings.
/// </summary>
public class GOAPGoalUseGadget : GOAPGoal
{
	public GOAPGoalUseGadget(Agent owner) : base(GOAPGoalType.UseGadget, owner)
	{
	}

	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.UseGadget, false);
	}

	public override float GetMaxRelevancy()
	{
		// When this maximum does not beat the current goal's relevancy, ManageGoals skips the goal
		// without computing its relevancy.
		return Owner.BlackBoard.GoapSetup.UseWorlObjectRelevancy;
	}

	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.UseGadget);
		if (prop != null && prop.GetBool())
		{
			GoalRelevancy = Owner.BlackBoard.GoapSetup.UseWorlObjectRelevancy;
		}
	}

	public override void SetDisableTime()
	{
		NextEvaluationTime = Owner.BlackBoard.GoapSetup.UseWorlObjectDelay + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		return worldState.GetProperty(PropertyKey.UseGadget).GetBool() == false;
	}
}
