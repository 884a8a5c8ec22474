/*
 * Keeps a scene-wide list of enemy Agents behind a static Instance that Awake sets and OnDestroy
 * clears, and answers distance and area queries over that list. AddEnemy skips duplicates, so each
 * agent is listed at most once, and an entry stays until RemoveEnemy is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameZone : MonoBehaviour
{

    //The instance.
    public static GameZone Instance { get; protected set; }

    /// <summary>
    /// The capacity of 16 only presizes the list; it still grows past that.
    /// </summary>
    public List<Agent> Enemies = new List<Agent>(16);

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {

        Instance = null;
    }

    public void AddEnemy(Agent enemy)
    {
        if (!Enemies.Contains(enemy))
        {
            Enemies.Add(enemy);
        }
    }

    public void RemoveEnemy(Agent enemy)
    {
        Enemies.Remove(enemy);
    }

    /// <summary>
    /// Returns float.MaxValue when no living enemy other than ignoreAgent is listed, so callers
    /// must read that value as "none found".
    /// </summary>
    public float GetDistanceToNearestEnemy(Vector3 center, Agent ignoreAgent)
    {
        float minDist = float.MaxValue;
        for (int i = 0; i < Enemies.Count; ++i)
        {
            Agent agent = Enemies[i];
            if (agent == ignoreAgent || !agent.IsAlive)
                continue;

            float dist = Vector3.Distance(center, agent.Position);
            if (dist < minDist)
                minDist = dist;
        }

        return minDist;
    }

    public void SendFactToEnemies(Agent owner, Agent attacker, EventTypes eventType, float radius, float lifetime)
    {
        // Compares squared lengths to avoid a square root per enemy. With radius 5, an enemy 4
        // units away gives 16 < 25 and is told. The test is strict, so an enemy exactly on the
        // edge is not told.
        float radiusSq = radius * radius;
        for (int i = 0; i < Enemies.Count; ++i)
        {
            Agent agent = Enemies[i];
            if (agent == null || owner == agent)
                continue;

            if ((owner.Position - agent.Position).sqrMagnitude < radiusSq)
            {
                // If no attacker is given, the owner is recorded as the source. The last argument
                // is drawn between 0.3 and 0.6 for each recipient.
                agent.AddFactToMemory(eventType, attacker != null ? attacker : owner, lifetime, UnityEngine.Random.Range(0.3f, 0.6f));
            }
        }
    }
}
