/// <summary>
/// The Messenger message names of MSG_DEFINE, by the name the level screens use for them.
/// </summary>
public class MessageKey : MSG_DEFINE
{
}
