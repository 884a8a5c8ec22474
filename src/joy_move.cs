/*
 * Moves and turns this object while the joystick named move_joystick is held. It listens only
 * while enabled.
 */
using UnityEngine;

public class joy_move : MonoBehaviour 
{
	public float speed = 5.0f;


    private void OnEnable()
    {
        joystick.On_JoystickHolding += new joystick.JoystickEventHandler(this.Joystick_On_JoystickHolding);
    }

    private void OnDisable()
    {
        joystick.On_JoystickHolding -= new joystick.JoystickEventHandler(this.Joystick_On_JoystickHolding);
    }

    
    void Joystick_On_JoystickHolding(joystick joy_stick)
    {
        if (joy_stick.JoystickName == "move_joystick")
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(joy_stick.JoystickAxis.x, 0.0f, joy_stick.JoystickAxis.y));
            // The step is in world space, scaled by stick deflection and speed per second, so axis
            // (1, 0) at speed 5 moves 5 units a second along world x.
            transform.Translate(new Vector3(joy_stick.JoystickAxis.x, 0.0f, joy_stick.JoystickAxis.y) * speed * Time.deltaTime, Space.World);
        }
    }
}
