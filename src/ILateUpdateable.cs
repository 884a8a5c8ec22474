/// <summary>
/// A service the client ticks once a frame from its LateUpdate, in service order.
/// </summary>
public interface ILateUpdateable
{
    void LateUpdate();
}
