/// <summary>
/// Roll action of type Roll carrying the direction of the roll.
/// </summary>
public class AgentActionRoll : AgentAction
{
    public AgentActionRoll()
        : base(AgentActionFactory.Type.Roll)
    {
    }

    public DirectionType Direction;
}
