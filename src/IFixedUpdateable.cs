/// <summary>
/// A service the client ticks from its FixedUpdate, in service order.
/// </summary>
public interface IFixedUpdateable
{
    void FixedUpdate();
}
