/// <summary>
/// The gamepad input, made once when the client starts.
/// </summary>
public class GamepadInputManager
{
    public static GamepadInputManager Instance { get; private set; }

    public static void Create()
    {
        if (Instance == null)
        {
            Instance = new GamepadInputManager();
        }
    }
}
