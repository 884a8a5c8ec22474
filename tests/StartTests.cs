using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as the player program (player/) makes it: the boot scene, Lua's Main, the loading
/// scene, then the hall opened by Main.lua, up to the main menu.
/// </summary>
public class StartTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("start");

    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    static string Label(string path)
    {
        return HallSys.Instance.GetUIMainMenu().transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheMainMenuShowsTheSeededAccountAndASecondStartKeepsWhatTheFirstStored()
    {
        TestGame.Boot(persistent);

        // AccountInfo row 1 seeds gold, diamonds and the equipped rifle; combat is hero 1's
        // 1000 hp + 10 defence x 10, plus the rifle at level 1: 30 x 30 / (30 / 10 + 2) x 1.0.
        Assert.Equal("5000", Label("top/Sprite/spr_gold/Label"));
        Assert.Equal("200", Label("top/Sprite/spr_diamond/Label"));
        Assert.Equal("1280", Label("fight/Sprite/Label"));

        CurrencyMgr.Instance.UseGold(1000);
        Assert.Equal("4000", Label("top/Sprite/spr_gold/Label"));
        Headless.Quit();

        int exitCode;
        string dump = TestGame.RunPlayer(persistent, "wait 300\ndump MainMenu/top/Sprite\nquit\n", out exitCode);
        Assert.Equal(0, exitCode);
        Assert.Matches("spr_gold[^\n]*\n +Label label=\"4000\"", dump);
        Assert.Matches("spr_diamond[^\n]*\n +Label label=\"200\"", dump);
    }
}
