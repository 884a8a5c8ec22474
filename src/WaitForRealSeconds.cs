using UnityEngine;

/// <summary>
/// A coroutine wait on real time, so it also ends while the game is paused (time scale 0).
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
    float endTime;

    public WaitForRealSeconds(float seconds)
    {
        endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < endTime; }
    }
}
