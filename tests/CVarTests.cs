/*
 * Checks that one CVar text is read into float, integer and boolean forms at once, and that a
 * named watched cvar is shared, not created again.
 */
using Xunit;

public class CVarTests
{
    [Fact]
    public void TextIsParsedIntoEveryFormAndABadValueKeepsItsTextButResetsTheNumbers()
    {
        CVar v = CVar.GetSafeCvar("cvar_test_parse", "1.9");
        Assert.Equal(1.9f, v.Floating);
        // 1.9 gives integer 1, so the integer form is truncated, not rounded up to 2.
        Assert.Equal(1, v.Integer);
        Assert.True(v.Boolean);

        v.StrValue = "TRUE";
        Assert.Equal(1, v.Integer);

        v.StrValue = "2";
        Assert.Equal(2, v.Integer);
        // 2 reads as false although it is nonzero, while 1.9 and TRUE above count as true.
        Assert.False(v.Boolean);

        v.StrValue = "abc";
        Assert.Equal("abc", v.StrValue);
        Assert.Equal(0, v.Integer);
    }

    [Fact]
    public void AWatchedCvarIsSharedByNameAndKeepsItsValueAndReadOnlyFlag()
    {
        CVar first = CVar.GetSafeCvar("cvar_test_watch", 5, true);
        // The existing cvar comes back unchanged: the default 9 and read-only false of this second
        // call are ignored.
        CVar again = CVar.GetSafeCvar("cvar_test_watch", 9, false);
        Assert.Same(first, again);
        Assert.Equal(5, again.Integer);
        Assert.True(again.rom);
        Assert.Same(first, CVarTable.GetWatchVar("cvar_test_watch"));
    }
}
