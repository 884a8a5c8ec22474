/*
 * Key input event with the key code, its state and start and end times. Kind always reports Key,
 * and ToString prints only the code and the state.
 */
using UnityEngine;

public class KeyEvent : IInputEvent
{
    #region IInputEvent 成员

    public InputEventKind Kind
    {
        get { return InputEventKind.Key; }
    }

    #endregion

    #region 公共成员

    public override string ToString()
    {
        return Utility.Format("KeyEvent(Code={0}, State={1})", code, state);
    }

    #endregion


    #region 公共字段

    public KeyCode code;
    public KeyState state;

    public float startTime;
    public float endTime;
    #endregion
}
