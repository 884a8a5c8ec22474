/// <summary>
/// Marks the factory that creates the actors' GameObjects (ActorFactory).
/// </summary>
public interface IActorFactory
{
}
