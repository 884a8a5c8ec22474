/// <summary>
/// Skill-release action holding a skill id and the AutoRelease and IsCastAnimationEnd flags; Reset
/// runs the base Reset, then clears both flags.
/// </summary>
public class AgentActionReleaseSkill : AgentAction
{
    public AgentActionReleaseSkill()
        : base(AgentActionFactory.Type.ReleaseSkill)
    {
    }

    // 释放的技能ID进入吟唱阶段为ID*10000
    public int SkillId { get; set; }

    public bool AutoRelease;

    public bool IsCastAnimationEnd;

    public override void Reset()
    {
        base.Reset();

        AutoRelease = false;
        IsCastAnimationEnd = false;
    }
}
