/// <summary>
/// Binds one service object to the type it is looked up by.
/// </summary>
public interface IServiceLocator
{
    void BindService<T>(T service);
}
