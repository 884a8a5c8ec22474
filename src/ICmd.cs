/// <summary>
/// Where the logger writes its lines (the console).
/// </summary>
public interface ICmd
{
    void Log(string msg);
    void LogWarning(string msg);
    void LogError(string msg);
}
