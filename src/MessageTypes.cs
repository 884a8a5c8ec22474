/// <summary>
/// A console line's kind; ConsoleMgr colours lines by this number.
/// </summary>
public enum MessageTypes
{
    Normal = 0,
    Error = 1,
    Warning = 2,
    Command = 3,
    Output = 4,
    System = 5,
}
