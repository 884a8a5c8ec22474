namespace Skill
{
    /// <summary>
    /// What a skill's impact changes, as the skill config's impactType numbers it.
    /// </summary>
    public enum ESkillImpactType
    {
        HP = 0,
        Frozen
    }
}
