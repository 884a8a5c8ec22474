/// <summary>
/// A service the client ticks once a frame from its Update, in service order.
/// </summary>
public interface IUpdateable
{
    void Update();
}
