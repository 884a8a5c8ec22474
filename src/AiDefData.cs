/// <summary>
/// Empty subclass of ActorAttribute that adds no members of its own.
/// </summary>
public class AiDefData : ActorAttribute
{
}
