/*
 * Mouse or touch input event with its phase, button flags, positions, deltas, times and scroll
 * value. Kind always reports Mouse. ToString prints the phase, the buttons, the position and the
 * deltas.
 */
using UnityEngine;

public class MouseEvent : IInputEvent
{
    #region IInputEvent 成员

    public InputEventKind Kind
    {
        get { return InputEventKind.Mouse; }
    }

    #endregion

    #region 公共成员

    public override string ToString()
    {
        string button = string.Empty;
        if (buttons != null)
        {
            // Takes a pooled StringBuilder. GetStringAndRelease below returns it to the pool after
            // the string is read.
            System.Text.StringBuilder sb = LuaInterface.StringBuilderCache.Acquire(256);
            sb.Append('[');
            for (int i = 0; i < buttons.Length; i++)
            {
                // bool.ToString gives "True" or "False" with no separator, so two buttons print as
                // "[TrueFalse]".
                sb.Append(buttons[i].ToString());
            }
            sb.Append(']');
            button = LuaInterface.StringBuilderCache.GetStringAndRelease(sb);
        }

        return Utility.Format("MouseEvent(Phase = {0}, Buttons = {1}, Position = {2}, DeltaPosition = {3}, DeltaTime={4})", phase, button, position, deltaPosition, deltaTime);
    }

    #endregion


    #region 公共字段

    public TouchPhase phase;
    /// <summary>
    /// May be null. ToString then shows an empty string for the buttons.
    /// </summary>
    public bool[] buttons;
    public Vector2 position;

    public Vector2 startPosition;
    public Vector2 deltaPosition;
    public float startTime;
    public float deltaTime;
    public float endTime;
    public float scrollWheel;

    #endregion
}
