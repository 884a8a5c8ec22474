/// <summary>
/// An input event the drivers hand to InputManager.Process.
/// </summary>
public interface IInputEvent
{
    InputEventKind Kind { get; }
}

public enum InputEventKind
{
    Key,
    Mouse,
}

/// <summary>
/// A key's state in a KeyEvent.
/// </summary>
public enum KeyState
{
}

/// <summary>
/// A gamepad axis a binding reads; NONE leaves the binding's axis half unbound.
/// </summary>
public enum JoystickAxis
{
    NONE,
}
