/// <summary>
/// Reload action with no data beyond the base Status field.
/// </summary>
public class AgentActionReload : AgentAction
{
    public AgentActionReload()
        : base(AgentActionFactory.Type.Reload)
    {
    }
}
