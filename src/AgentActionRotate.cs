/// <summary>
/// Rotate action of type Rotate carrying the rotation kind to perform.
/// </summary>
public class AgentActionRotate : AgentAction
{
    public AgentActionRotate()
        : base(AgentActionFactory.Type.Rotate)
    {
    }

    public RotationType Rotation;
}
