/// <summary>
/// The kind of file a SelectFile field picks.
/// </summary>
public enum FileType
{
}
