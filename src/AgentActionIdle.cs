/// <summary>
/// Idle action with no data beyond the base Status field.
/// </summary>
public class AgentActionIdle : AgentAction
{
    public AgentActionIdle()
        : base(AgentActionFactory.Type.Idle)
    {
    }
}
