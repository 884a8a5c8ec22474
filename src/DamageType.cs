// UIHUDRoot reads the injury's DamageType under the name AgentActionDamageType.
global using AgentActionDamageType = DamageType;

/// <summary>
/// How a hit landed: Crit when the projectile's crit multiplier is above 1, HeadShot on the head,
/// HeadCirt on the head with a crit.
/// </summary>
public enum DamageType
{
    Normal = 0,
    Crit,
    HeadShot,
    HeadCirt,
}

/// <summary>
/// What dealt the damage: a projectile (Normal), an explosion, a melee or trap (Fight), or a
/// vehicle running over (Collision).
/// </summary>
public enum DamageWayType
{
    Normal = 0,
    Explosion,
    Fight,
    Collision,
}
