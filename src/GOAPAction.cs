/*
 * Base class for planner actions. Each subclass fills WorldPreconditions and WorldEffects in
 * InitAction. The planning helpers copy these properties between world states by walking each
 * PropertyKey from Start up to numeric value 24. At run time, Activate, Update, Deactivate,
 * ValidateAction and IsActionComplete track progress, often through the optional AgentAction held
 * in Action.
 */
using System;
using LuaInterface;
using UnityEngine;

public abstract class GOAPAction
{
	public WorldState WorldPreconditions { get; private set; }

	public WorldState WorldEffects { get; private set; }

	public float Cost { get; protected set; }

	public int Precedence { get; protected set; }

	public bool Interruptible { get; protected set; }

	public GOAPActionType Type { get; set; }

	public Agent Owner { get; private set; }

	protected AgentAction Action { get; set; }

	public virtual void Update()
	{
	}

	protected GOAPAction(GOAPActionType type, Agent agent)
	{
		this.WorldPreconditions = new WorldState();
		this.WorldEffects = new WorldState();
		this.Interruptible = true;
		this.Type = type;
		this.Action = null;
		this.Owner = agent;
	}

	/// <summary>
	/// For each key this action has as an effect, copies the goal's value for that key into
	/// currentState. Keys the goal leaves unset are skipped.
	/// </summary>
	public virtual void SolvePlanWSVariable(WorldState currentState, WorldState goalState)
	{
		for (PropertyKey propertyKey = PropertyKey.Start; (int)propertyKey < 25; propertyKey++)
		{
			if (this.WorldEffects.IsPropertySet(propertyKey))
			{
				WorldStateProperty property = goalState.GetProperty(propertyKey);
				if (property != null)
				{
					currentState.SetProperty(property);
				}
			}
		}
	}

	/// <summary>
	/// Adds every precondition of this action to goalState, overwriting any value the goal already
	/// held for that key.
	/// </summary>
	public virtual void SetPlanWSPreconditions(WorldState goalState)
	{
		for (PropertyKey propertyKey = PropertyKey.Start; (int)propertyKey < 25; propertyKey++)
		{
			WorldStateProperty property = this.WorldPreconditions.GetProperty(propertyKey);
			if (property != null)
			{
				goalState.SetProperty(property);
			}
		}
	}

	public abstract void InitAction();

	/// <summary>
	/// True only when WorldState counts no precondition that state fails to satisfy.
	/// </summary>
	public bool ValidateWSPreconditions(WorldState state)
	{
		return this.WorldPreconditions.GetNumUnsatisfiedWorldStateProps(state) == 0;
	}

	public void ApplyWSEffects(WorldState state)
	{
		for (PropertyKey propertyKey = PropertyKey.Start; (int)propertyKey < 25; propertyKey++)
		{
			WorldStateProperty property = this.WorldEffects.GetProperty(propertyKey);
			if (property != null)
			{
				state.SetProperty(property);
			}
		}
	}

	public virtual bool ValidateAction()
	{
		// With no agent action yet, the action stays valid. Once one exists, the action is invalid
		// as soon as it reports failure.
		return this.Action == null || !this.Action.IsFailed();
	}

	public virtual bool IsActionComplete()
	{
		// Completes only after an agent action has been assigned and has stopped being active. A
		// subclass that never sets Action never finishes through this check.
		return this.Action != null && !this.Action.IsActive();
	}

	public virtual void Activate()
	{
		if (this.Owner.debugGOAP)
		{
			Debugger.Log(this.ToString() + " - Activated");
		}
	}

	public virtual void Deactivate()
	{
		if (this.Owner.debugGOAP)
		{
			Debugger.Log(this.ToString() + " - Deactivated");
		}
	}

	public virtual bool ValidateContextPreconditions(WorldState current, bool planning)
	{
		return true;
	}
}
