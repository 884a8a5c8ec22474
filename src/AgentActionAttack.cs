using UnityEngine;

public class AgentActionAttack : AgentAction
{
    public AgentActionAttack() : base(AgentActionFactory.Type.Attack)
    {
    }

    public Vector3 AttackDir { get; set; }

    public Vector3 TargetPos { get; set; }

    public Vector3 FromPos { get; set; }

    private bool isAnimDontRePlay;//is first state anim end go to second anim, instand of replay anim
	public bool IsAnimDontRePlay
	{
		get{ return isAnimDontRePlay;}
		set{ isAnimDontRePlay = value;}
	}

    /// <summary>
    /// Only the replay flag is cleared; direction and positions keep their previous values.
    /// </summary>
    public override void Reset()
    {
        isAnimDontRePlay = false;
    }
}
