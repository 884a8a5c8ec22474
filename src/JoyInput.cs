/*
 * Pairs one Unity key code with one joystick axis as a single binding.
 */
using UnityEngine;

public class JoyInput
{
    public KeyCode key;
    public JoystickAxis joyAxis;

    public JoyInput(KeyCode key, JoystickAxis joyAxis)
    {
        this.key = key;
        this.joyAxis = joyAxis;
    }
}
