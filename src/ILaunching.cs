/// <summary>
/// A component that carries its GameObject along a launch path until it stops.
/// </summary>
public interface ILaunching
{
    bool IsLaunching();

    void Stop();
}
