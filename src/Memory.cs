using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An agent's facts, at most one of each type: a new fact replaces the older one of its type.
/// Facts come from FactFactory and go back to it when removed or expired.
/// </summary>
public class Memory
{
	private List<Fact> facts = new List<Fact>();

	public void AddFact(Fact fact)
	{
		RemoveFact(fact.Type);
		facts.Add(fact);
	}

	/// <summary>
	/// The fact of this type, valid yet or not; null when there is none.
	/// </summary>
	public Fact GetFact(EventTypes type)
	{
		for (int i = 0; i < facts.Count; i++)
		{
			if (facts[i].Type == type)
			{
				return facts[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The fact of this type once its delay has passed; null otherwise.
	/// </summary>
	public Fact GetValidFact(EventTypes type)
	{
		Fact fact = GetFact(type);
		if (fact != null && fact.Delay <= 0)
		{
			return fact;
		}
		return null;
	}

	public void RemoveFact(EventTypes type)
	{
		for (int i = facts.Count - 1; i >= 0; i--)
		{
			if (facts[i].Type == type)
			{
				FactFactory.Collect(facts[i]);
				facts.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Counts delays and lifetimes down by the frame time and forgets the facts whose time is up.
	/// </summary>
	public void Update()
	{
		float dt = Time.deltaTime;
		for (int i = facts.Count - 1; i >= 0; i--)
		{
			Fact fact = facts[i];
			fact.Delay -= dt;
			fact.LiveTime -= dt;
			if (fact.LiveTime <= 0)
			{
				FactFactory.Collect(fact);
				facts.RemoveAt(i);
			}
		}
	}
}
