using UnityEngine;

/// <summary>
/// An on-screen stick: dragging it away from its centre sets JoystickAxis (each part -1..1, full
/// at radius pixels), and while it is held off centre every frame raises On_JoystickHolding.
/// Letting go centres it.
/// </summary>
public class joystick : MonoBehaviour
{
    public delegate void JoystickEventHandler(joystick joystick);

    public static event JoystickEventHandler On_JoystickHolding;

    public string JoystickName = "";
    public float radius = 100f;

    Vector2 offset;

    public Vector2 JoystickAxis
    {
        get { return offset / radius; }
    }

    void OnDrag(Vector2 delta)
    {
        offset += delta;
        if (offset.magnitude > radius)
        {
            offset = offset.normalized * radius;
        }
    }

    void OnPress(bool pressed)
    {
        if (!pressed)
        {
            offset = Vector2.zero;
        }
    }

    void Update()
    {
        if (offset != Vector2.zero && On_JoystickHolding != null)
        {
            On_JoystickHolding(this);
        }
    }
}
