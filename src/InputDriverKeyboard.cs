/// <summary>
/// The keyboard as an input source, as far as the gamepad mappings ask about it.
/// </summary>
public class InputDriverKeyboard
{
    /// <summary>
    /// True only for a Mac keyboard with the Russian layout, whose key codes differ; the game is
    /// an Android build, so never.
    /// </summary>
    public static bool IsOSXRussianWrongKeyCodesKeyboard
    {
        get { return false; }
    }
}
