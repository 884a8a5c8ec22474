using UnityEngine;

/// <summary>
/// Check event goal: something happened (a fact set the Event property) and the owner should see
/// to it.
/// </summary>
public class GOAPGoalCheckEvent : GOAPGoal
{
	public GOAPGoalCheckEvent(Agent owner) : base(GOAPGoalType.CheckEvent, owner)
	{
	}

	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.Event, EventTypes.None);
	}

	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.CheckEventRelevancy;
	}

	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		WorldStateProperty prop = Owner.WorldState.GetProperty(PropertyKey.Event);
		// Only an event whose fact is still remembered and due is worth checking.
		if (prop != null && prop.GetEvent() != EventTypes.None && Owner.Memory.GetValidFact(prop.GetEvent()) != null)
		{
			GoalRelevancy = Owner.BlackBoard.GoapSetup.CheckEventRelevancy;
		}
	}

	public override void SetDisableTime()
	{
		NextEvaluationTime = Owner.BlackBoard.GoapSetup.CheckEventDelay + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		WorldStateProperty prop = worldState.GetProperty(PropertyKey.Event);
		return prop != null && prop.GetEvent() == EventTypes.None;
	}
}
