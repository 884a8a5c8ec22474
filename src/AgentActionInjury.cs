/*
 * Injury action holding the attacker, position, impulse, damage amount, damage type, extra damage
 * way and body part of a hit.
 */
using UnityEngine;

public class AgentActionInjury : AgentAction
{
    public AgentActionInjury()
        : base(AgentActionFactory.Type.Injury)
    {
    }

    public Agent Attacker { get; set; }

    public Vector3 Pos { get; set; }

    public Vector3 Impulse { get; set; }

    public int Damage { get; set; }

    public DamageType DamageType { get; set; }

    public DamageWayType OtherDamage { get; set; }

    public BodyPart BodyPart { get; set; }
}
