/*
 * Death action recording the attacker, hit position, impulse, damage, body part and damage type.
 */
using UnityEngine;

public class AgentActionDeath : AgentAction
{
	public AgentActionDeath()
        : base(AgentActionFactory.Type.Death)
    {
    }

    public Agent Attacker;

    public Vector3 Pos;

    public Vector3 Impulse;

    public int Damage;

    public BodyPart BodyPart;

    public DamageType DamageType;

    /// <summary>
    /// Defaults to 3.0 for each new instance.
    /// </summary>
    public float DisappearTime = 3.0f;
}
