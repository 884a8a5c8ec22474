/*
 * Drives Timer by hand, one Update per simulated frame, to check counted and repeating timers,
 * removal by the handle Add returns, and Reset before and after a timer's last firing.
 */
using System.Collections.Generic;
using Xunit;

public class TimerTests
{
    // The client calls Timer.Update once a frame; a frame is 1/60 s.
    static void Frames(Timer timer, int n)
    {
        for (int i = 0; i < n; i++) timer.Update();
    }

    [Fact]
    public void ACountedTimerFiresThatOftenAndAForeverTimerUntilRemoved()
    {
        Timer timer = new Timer();
        int twice = 0, forever = 0;
        timer.Add(0.5f, 2, () => twice++);
        object handle = timer.Add(0.5f, -1, () => forever++);

        // 25 frames is about 0.42 s, short of the 0.5 s delay; after 35 frames, about 0.58 s, the
        // first firing is due.
        Frames(timer, 25);
        Assert.Equal(0, twice);
        Frames(timer, 10);
        Assert.Equal(1, twice);
        Frames(timer, 150);
        Assert.Equal(2, twice);
        // After 185 frames, about 3.08 s, the repeating timer has fired at every half second up to
        // 3.0 s, six times, while the counted one stopped at two.
        Assert.Equal(6, forever);

        timer.Remove(handle);
        Frames(timer, 120);
        Assert.Equal(6, forever);
        timer.Dispose();
    }

    [Fact]
    public void ResetStartsTheDelayAgainAndReArmsATimerThatHasFired()
    {
        Timer timer = new Timer();
        List<int> fired = new List<int>();
        int frame = 0;
        object once = timer.Add(1f, 1, () => fired.Add(frame));

        for (; frame < 50; frame++) timer.Update();
        timer.Reset(once, 1f, 1);               // before it fires: the second starts over
        for (; frame < 200; frame++) timer.Update();
        Assert.Single(fired);
        // Reset at frame 50 restarts the full second, so the firing lands near frame 110; the
        // range allows for float drift.
        Assert.InRange(fired[0], 108, 111);

        timer.Reset(once, 0.5f, 1);             // after its last firing
        for (; frame < 300; frame++) timer.Update();
        Assert.Equal(2, fired.Count);
        timer.Dispose();
    }
}
