/*
 * Process-wide mutable input settings with normal sensitivity and a non-inverted vertical axis by
 * default.
 */
using UnityEngine;

public static class OptionSettings
{
    public static float sensitivity = 1.0f;
    public static bool invertYAxis = false;
}
