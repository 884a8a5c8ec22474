/// <summary>
/// Move action with no data beyond the base Status field.
/// </summary>
public class AgentActionMove : AgentAction
{
    public AgentActionMove()
        : base(AgentActionFactory.Type.Move)
    {
    }
}
