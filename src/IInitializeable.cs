/// <summary>
/// A service the client starts in order after binding it (Initialize) and stops in reverse order
/// when it is torn down (UnInitialize).
/// </summary>
public interface IInitializeable
{
    void Initialize();
    void UnInitialize();
}
