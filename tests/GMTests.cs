/*
 * Checks that setting GM's unlock-all switches still leaves both reported as off.
 */
using Xunit;

public class GMTests
{
    [Fact]
    public void UnlocksStayOffInTheReleasePlayerEvenWhenSet()
    {
        GM.Instance.SetUnlockAllLevel(true);
        GM.Instance.SetUnlockAllMode(true);
        Assert.False(GM.Instance.IsUnlockAllLevel());
        Assert.False(GM.Instance.IsUnlockAllMode());
    }
}
