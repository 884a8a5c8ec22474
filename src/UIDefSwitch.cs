/// <summary>
/// A battle screen switch whose state the game may also set from outside (SetOnOff), without a
/// report.
/// </summary>
public class UIDefSwitch : UISwitch
{
    public void SetOnOff(bool state)
    {
        Show(state);
    }
}
