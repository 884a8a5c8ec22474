using System.Collections.Generic;

/// <summary>
/// The actions a goal runs, in order. One action is active at a time; when it completes the next
/// one starts, and the plan fails when the running action stops being valid or the next one
/// cannot start.
/// </summary>
public class GOAPPlan
{
	private List<GOAPAction> actions = new List<GOAPAction>();
	private int current;

	public int NumberOfSteps { get { return actions.Count; } }

	public GOAPAction CurrentAction
	{
		get { return current < actions.Count ? actions[current] : null; }
	}

	public void AddAction(GOAPAction action)
	{
		actions.Add(action);
	}

	public bool IsDone()
	{
		return current >= actions.Count;
	}

	/// <summary>
	/// While the running action may not be cut short, no other goal takes over.
	/// </summary>
	public bool IsInterruptible()
	{
		return IsDone() || actions[current].Interruptible;
	}

	/// <summary>
	/// Starts the first action; false when it cannot start.
	/// </summary>
	public bool Activate()
	{
		current = 0;
		return IsDone() || StartCurrent();
	}

	/// <summary>
	/// Runs the current action one frame, or moves on when it is complete. False when the plan
	/// failed.
	/// </summary>
	public bool Update()
	{
		if (IsDone())
			return true;

		GOAPAction action = actions[current];
		if (!action.ValidateAction())
			return false;

		if (action.IsActionComplete())
		{
			action.Deactivate();
			current++;
			return IsDone() || StartCurrent();
		}

		action.Update();
		return true;
	}

	/// <summary>
	/// Stops the running action, if any; the plan is then done.
	/// </summary>
	public void Deactivate()
	{
		if (!IsDone())
			actions[current].Deactivate();
		current = actions.Count;
	}

	private bool StartCurrent()
	{
		GOAPAction action = actions[current];
		if (!action.ValidateContextPreconditions(action.Owner.WorldState, false))
		{
			// Nothing started, so nothing to stop.
			current = actions.Count;
			return false;
		}
		action.Activate();
		return true;
	}
}
