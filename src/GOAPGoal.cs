using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the planner's goals. A goal names the world state it wants (InitPlanning), how much it
/// matters now (CalculateGoalRelevancy, up to GetMaxRelevancy) and, through SetDisableTime, when
/// it may be considered again after it ran or failed. While active it runs its plan.
/// FailChance is the percent chance that a goal with a plan is given up anyway; once one agent
/// starts a goal with a DisabledForEverybodyDelay, no agent starts that goal type for so long.
/// </summary>
public abstract class GOAPGoal
{
	private static Dictionary<GOAPGoalType, float> disabledForEverybodyUntil = new Dictionary<GOAPGoalType, float>();

	public GOAPGoalType GoalType { get; private set; }

	public Agent Owner { get; private set; }

	public float GoalRelevancy { get; protected set; }

	public float NextEvaluationTime { get; protected set; }

	public int FailChance { get; protected set; }

	public float DisabledForEverybodyDelay { get; protected set; }

	public bool Active { get; private set; }

	protected GOAPPlan Plan { get; private set; }

	protected GOAPGoal(GOAPGoalType type, Agent owner)
	{
		GoalType = type;
		Owner = owner;
	}

	public abstract void InitPlanning(WorldState startState, WorldState goalState);

	public abstract float GetMaxRelevancy();

	public abstract void CalculateGoalRelevancy();

	public abstract void SetDisableTime();

	/// <summary>
	/// Whether the state reached by running a plan satisfies this goal.
	/// </summary>
	public abstract bool IsWSSatisfiedForPlanning(WorldState worldState);

	public bool IsDisabled()
	{
		float until;
		return NextEvaluationTime > Time.timeSinceLevelLoad ||
			(disabledForEverybodyUntil.TryGetValue(GoalType, out until) && until > Time.timeSinceLevelLoad);
	}

	/// <summary>
	/// Takes the plan and starts its first action; false when that action cannot start.
	/// </summary>
	public virtual bool Activate(GOAPPlan plan)
	{
		Plan = plan;
		Active = true;
		if (DisabledForEverybodyDelay > 0)
		{
			disabledForEverybodyUntil[GoalType] = Time.timeSinceLevelLoad + DisabledForEverybodyDelay;
		}
		if (Owner.debugGOAP)
		{
			LuaInterface.Debugger.Log(GoalType + " - Activated, " + plan.NumberOfSteps + " steps");
		}
		return plan.Activate();
	}

	public virtual void Deactivate()
	{
		if (Plan != null)
		{
			Plan.Deactivate();
		}
		Plan = null;
		Active = false;
	}

	/// <summary>
	/// Runs the plan one frame; false when it failed.
	/// </summary>
	public bool UpdateGoal()
	{
		return Plan != null && Plan.Update();
	}

	public bool IsPlanFinished()
	{
		return Plan == null || Plan.IsDone();
	}

	public bool IsPlanInterruptible()
	{
		return Plan == null || Plan.IsInterruptible();
	}

	/// <summary>
	/// Done once every action of the plan has run.
	/// </summary>
	public virtual bool IsSatisfied()
	{
		return IsPlanFinished();
	}
}
