/// <summary>
/// Crouch action with no data beyond the base Status field.
/// </summary>
public class AgentActionCrouch : AgentAction
{
    public AgentActionCrouch()
        : base(AgentActionFactory.Type.Crouch)
    {
    }
}
