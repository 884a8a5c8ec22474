using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An agent's planner. Each update it runs the current goal's plan, ends the goal when the plan is
/// finished or has failed, and looks for the most relevant goal that is not disabled and that a
/// plan over the agent's actions can satisfy. A more relevant goal takes over from the current one
/// unless the running action may not be interrupted. Every goal that ends, fails or finds no plan
/// is disabled until the time its SetDisableTime gives.
/// </summary>
public class GOAPManager
{
	private Agent owner;
	private List<GOAPGoal> goals = new List<GOAPGoal>();
	private List<GOAPGoal> candidates = new List<GOAPGoal>();

	private AStarEngine engine = new AStarEngine();
	private AStarStorage storage = new AStarStorage();
	private AStarGOAPMap map = new AStarGOAPMap();
	private AStarGOAPGoal astarGoal = new AStarGOAPGoal();
	private WorldState planState = new WorldState();

	public GOAPGoal CurrentGoal { get; private set; }

	public GOAPManager(Agent owner)
	{
		this.owner = owner;
	}

	public void AddGoal(GOAPGoalType type)
	{
		if (GetGoal(type) != null)
		{
			return;
		}
		GOAPGoal goal = GOAPGoalFactory.Create(type, owner);
		if (goal != null)
		{
			goals.Add(goal);
		}
	}

	public GOAPGoal GetGoal(GOAPGoalType type)
	{
		for (int i = 0; i < goals.Count; i++)
		{
			if (goals[i].GoalType == type)
			{
				return goals[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Takes the actions the agent has by now; call after they are added.
	/// </summary>
	public void Initialize()
	{
		map.Initialize(owner);
	}

	/// <summary>
	/// Runs the current goal's plan; a finished goal or a failed plan ends the goal.
	/// </summary>
	public void UpdateCurrentGoal()
	{
		if (CurrentGoal == null)
		{
			return;
		}
		if (!CurrentGoal.UpdateGoal() || CurrentGoal.IsSatisfied())
		{
			EndCurrentGoal();
		}
	}

	/// <summary>
	/// Switches to the most relevant goal that has a plan, when it beats the current goal.
	/// </summary>
	public void ManageGoals()
	{
		if (CurrentGoal != null && !CurrentGoal.IsPlanInterruptible())
		{
			return;
		}
		float toBeat = CurrentGoal != null ? CurrentGoal.GoalRelevancy : 0f;

		candidates.Clear();
		for (int i = 0; i < goals.Count; i++)
		{
			GOAPGoal goal = goals[i];
			if (goal == CurrentGoal || goal.IsDisabled() || goal.GetMaxRelevancy() <= toBeat)
			{
				continue;
			}
			goal.CalculateGoalRelevancy();
			if (goal.GoalRelevancy > toBeat)
			{
				candidates.Add(goal);
			}
		}
		// Most relevant first; a stable sort keeps the order goals were added in on ties.
		for (int i = 1; i < candidates.Count; i++)
		{
			GOAPGoal g = candidates[i];
			int j = i - 1;
			while (j >= 0 && candidates[j].GoalRelevancy < g.GoalRelevancy)
			{
				candidates[j + 1] = candidates[j];
				j--;
			}
			candidates[j + 1] = g;
		}

		for (int i = 0; i < candidates.Count; i++)
		{
			GOAPGoal goal = candidates[i];
			GOAPPlan plan = BuildPlan(goal);
			if (plan == null || (goal.FailChance > 0 && Random.Range(0, 100) < goal.FailChance))
			{
				goal.SetDisableTime();
				continue;
			}
			if (CurrentGoal != null)
			{
				EndCurrentGoal();
			}
			CurrentGoal = goal;
			if (!goal.Activate(plan))
			{
				EndCurrentGoal();
				continue;
			}
			return;
		}
	}

	private void EndCurrentGoal()
	{
		GOAPGoal goal = CurrentGoal;
		CurrentGoal = null;
		goal.Deactivate();
		goal.SetDisableTime();
	}

	/// <summary>
	/// Searches the agent's actions for the cheapest plan that reaches the goal's state from the
	/// agent's, then checks the goal against the state the plan would leave. Null when there is
	/// none, or when the goal holds already.
	/// </summary>
	private GOAPPlan BuildPlan(GOAPGoal goal)
	{
		map.ResetNodes();
		astarGoal.Setup(goal, map);
		engine.Setup(astarGoal, storage, map);
		engine.RunAStar(owner);

		AStarNode node = engine.CurrentNode;
		if (node == null || node.NodeID == GOAPActionType.Invalid)
		{
			return null;
		}

		planState.Reset();
		for (PropertyKey key = PropertyKey.Start; key < PropertyKey.Count; key++)
		{
			if (owner.WorldState.IsPropertySet(key))
			{
				planState.SetProperty(owner.WorldState.GetProperty(key));
			}
		}

		// The search ran from the goal back, so the node found is the first step.
		GOAPPlan plan = new GOAPPlan();
		for (; node != null && node.NodeID != GOAPActionType.Invalid; node = node.Parent)
		{
			GOAPAction action = map.GetAction(node.NodeID);
			action.ApplyWSEffects(planState);
			plan.AddAction(action);
		}
		return goal.IsWSSatisfiedForPlanning(planState) ? plan : null;
	}
}
