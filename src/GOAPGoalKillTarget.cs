using UnityEngine;

/// <summary>
/// Kill target goal
/// </summary>
public class GOAPGoalKillTarget : GOAPGoal
{
	public GOAPGoalKillTarget(Agent owner) : base(GOAPGoalType.KillTarget, owner)
	{
	}

	public override void InitPlanning(WorldState startState, WorldState goalState)
	{
		goalState.SetProperty(PropertyKey.KillTarget, true);
	}

	public override bool Activate(GOAPPlan plan)
	{
		Owner.BlackBoard.Desires.LookAtTarget = true;
		return base.Activate(plan);
	}

	public override void Deactivate()
	{
		// The kill is a one-off: the next attack has to be planned again.
		Owner.WorldState.SetProperty(PropertyKey.KillTarget, false);
		base.Deactivate();
	}

	public override float GetMaxRelevancy()
	{
		return Owner.BlackBoard.GoapSetup.KillTargetRelevancy;
	}

	public override void CalculateGoalRelevancy()
	{
		GoalRelevancy = 0.0f;
		// Only a target in sight is worth an attack.
		if (Owner.BlackBoard.VisibleTarget != null && Owner.BlackBoard.VisibleTarget.IsAlive)
		{
			GoalRelevancy = Owner.BlackBoard.GoapSetup.KillTargetRelevancy;
		}
	}

	public override void SetDisableTime()
	{
		NextEvaluationTime = Owner.BlackBoard.GoapSetup.KillTargetDelay + Time.timeSinceLevelLoad;
	}

	public override bool IsWSSatisfiedForPlanning(WorldState worldState)
	{
		return worldState.GetProperty(PropertyKey.KillTarget).GetBool() == true;
	}
}
