/*
 * Abstract input source that InputManager initializes, updates, flushes and deinitializes.
 */
using UnityEngine;

public abstract class InputDriver
{
    public abstract void Initialize(InputManager manager);

    public abstract void Deinitialize(InputManager manager);

    public abstract void Update();

    public abstract void Flush();
}
