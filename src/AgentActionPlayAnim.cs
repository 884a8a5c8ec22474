/// <summary>
/// Action of type PlayAnim carrying the name of the animation to play.
/// </summary>
public class AgentActionPlayAnim : AgentAction
{
    public AgentActionPlayAnim()
        : base(AgentActionFactory.Type.PlayAnim)
    {
    }

    public string AnimName
    {
        get;
        set;
    }
}
