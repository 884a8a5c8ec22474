/// <summary>
/// Suicide action with no data beyond the base Status field.
/// </summary>
public class AgentActionSuicide : AgentAction
{
    public AgentActionSuicide()
        : base(AgentActionFactory.Type.Suicide)
    {
    }
}
