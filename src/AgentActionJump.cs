/// <summary>
/// Jump action whose only data is a Speed value set by callers.
/// </summary>
public class AgentActionJump : AgentAction
{
    public float Speed;

    public AgentActionJump()
        : base(AgentActionFactory.Type.Jump)
    {
    }
}
