/*
 * Registry of the agents in a level, kept both in a map from ulong id to Agent and in a list in
 * insertion order. UnInitialize clears everything, resets the id counter and drops the singleton,
 * so the next Instance access builds a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Actor Mgr manages all the actors.
/// </summary>
public class LevelActorMgr : IInitializeable
{
	//静态实例
	private static LevelActorMgr s_instance = null;  
	private LevelActorMgr(){
	
	}
	
	public static LevelActorMgr Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new LevelActorMgr();
			}
			return s_instance;
		}
	}
	Dictionary<ulong, Agent> actors = new Dictionary<ulong, Agent>();
	List<Agent> actorList = new List<Agent>();
	List<ulong> actorsToRemoveList = new List<ulong>();
	static ulong actorCount = 0;
	
	public void Initialize() {
		
	}

	public void UnInitialize()
	{
		actorList.Clear();
		actorsToRemoveList.Clear();
		actors.Clear();
		actorCount = 0;
		s_instance = null;
	}
	
	/// <summary>
	/// A guid of 0 gets the next counter value, starting at 1; any other guid is used as given.
	/// </summary>
	public void AddActor(Agent actor, ulong guid = 0)
	{
		ulong id = GenerateGuid(guid);
		actors[id] = actor;
		actorList.Add(actor);
	}
	
	public void RemoveActor(ulong guid)
	{
		Agent actor = GetActor(guid);
		if (actor != null)
			actorList.Remove(actor);
		actors.Remove(guid);
	}
	
	/// <summary>
	/// 根据actor来移除
	/// </summary>
	/// <param name="actor">Actor.</param>
	public void RemoveActor(Agent actor)
	{
		actorList.Remove(actor);
		
		// Keys are collected first and removed afterwards, since changing a Dictionary during
		// foreach invalidates its enumerator.
		actorsToRemoveList.Clear();
		
		foreach (KeyValuePair<ulong, Agent> kvp in actors)
		{
			if (kvp.Value == actor)
			{
				actorsToRemoveList.Add(kvp.Key);
			}
		}
		
		for (int i = 0; i < actorsToRemoveList.Count; i++)
		{
			actors.Remove(actorsToRemoveList[i]);
		}
	}
	
	public List<Agent> GetActorList()
	{
		// Returns the live list; GetActorGrpForTestGM returns a copy.
		return actorList;
	}
	
	public Agent[] GetActorGrpForTestGM()
	{
		return actorList.ToArray();
	}
	
	public Agent GetActor(ulong guid)
	{
		Agent actor = null;
		if (actors.ContainsKey(guid))
		{
			actor = actors[guid];
		}
		return actor;
	}
	
	public Agent GetHero()
	{
		PlayerDataComp comp = DataCenter.Instance.GetPlayerDataComp();
		ulong guid = comp.GetID();
		return GetActor(guid);
	}
	
	public void RemoveAllActor()
	{
		actors.Clear();
		actorList.Clear();
	}
	
	public void DestroyAllActors()
	{
		RemoveAllActor();
	}
	
	private ulong GenerateGuid(ulong guid)
	{
		ulong id = guid;
		if (guid == 0)
		{
			actorCount++;
			id = actorCount;
		}
		
		return id;
	}
	
	
}
