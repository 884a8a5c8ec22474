using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The battle screen's hand controls in level 110101 with auto-fire off: the move rocker held and
/// dragged, the medkit and the grenade buttons. Played by the player program in a process of its
/// own on a fresh persistent folder past the tutorial (the seeded account: 5000 gold, one medkit).
/// </summary>
public class BattleControlsJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("controlsjob");

    public BattleControlsJobTests()
    {
        TestGame.PastTutorial(persistent);
    }

    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    /// <summary>Runs the player on the lines before the level, then into level 110101 with auto-fire off, then on the lines given.</summary>
    string Play(string[] before, params string[] lines)
    {
        return TestGame.Play(persistent, before.Concat(new[] { "click MainMenu/Container/btn_story", "wait 60",
            "click Level/LevelInfo/btnBattle", "wait 90", "click Battle/view_option", "wait 10" }).Concat(lines).ToArray());
    }

    [Fact]
    public void HoldingTheMoveRockerWalksTheHeroForwardBackAndSideways()
    {
        string dump = Play(new string[0], "pos Hero_1", "hold Battle/RockerMove",
            "move Battle/RockerMove 0 80", "wait 60", "pos Hero_1",
            "move Battle/RockerMove 0 -160", "wait 60", "pos Hero_1",
            "move Battle/RockerMove 80 80", "wait 60", "pos Hero_1",
            "lift Battle/RockerMove", "wait 60", "pos Hero_1");

        float[][] at = Regex.Matches(dump, @"Hero_1 \((.*)\)").Select(m => m.Groups[1].Value.Split(", ")
            .Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
        Assert.Equal(5, at.Length);
        Assert.True(at[1][2] > at[0][2] + 1, "forward");
        Assert.True(at[2][2] < at[1][2] - 1, "back");
        Assert.True(at[3][0] > at[2][0] + 1, "right");
        Assert.True(at[4][0] < at[3][0] + 0.5f, "stops when lifted");
    }

    [Fact]
    public void TheMedkitRestoresHealthAndTheHudShowsItAndTheCountLeft()
    {
        string dump = Play(new string[0], "wait 300", "dump Battle/PlayerStatus/slider_HP",
            "click Battle/inputpanel/btn_props2", "dump Battle/PlayerStatus/slider_HP", "dump Battle/inputpanel/btn_props2");

        Assert.Matches("label_HP label=\"[1-9][0-9]{0,2}\"(.|\n)*label_HP label=\"1000\"", dump);
        Assert.Matches("btn_props2 sprite=btn_medkit\n +Label label=\"0\"", dump);
    }

    [Fact]
    public void AMedkitUsedUpAndBoughtAgainIsOneRowInTheBackpack()
    {
        string dump = Play(new string[0], "click Battle/inputpanel/btn_props2", "wait 5",
            "click Battle/btn_setting", "wait 10", "click Setting/Container/btn_quit", "wait 300",
            "click MainMenu/base/btn_shop", "wait 30", "click Shop/left_tool/btn_item", "wait 5",
            "click Shop/right_tab/scroll/Grid/701/btn_dress", "wait 10", "click Buy/Container/btn_yes", "wait 10",
            "click Shop/top/return", "wait 1300",
            "click MainMenu/base/btn_equipment", "wait 30", "click Weapon/btns_left/btn_item", "wait 5",
            "dump Weapon/down_scrollview/down_grid");

        // The used-up medkit leaves the backpack; the row of the bought one shows no gun's type icon.
        string rows = dump.Substring(dump.IndexOf("\n  0\n"));
        Assert.Contains("lbl_name label=\"Medkit * 1\"", rows);
        Assert.DoesNotContain("Medkit * 0", rows);
        Assert.DoesNotContain("spr_type sprite", rows);
    }

    [Fact]
    public void AGrenadeBoughtInTheShopBurstsOnAnEnemy()
    {
        string dump = Play(new[] { "click MainMenu/base/btn_shop", "wait 30", "click Shop/left_tool/btn_item", "wait 5",
            "click Shop/right_tab/scroll/Grid/1702/btn_dress", "wait 10", "click Buy/Container/btn_yes", "wait 10",
            "click Shop/top/return", "wait 1300" },
            "dump LevelObjectMgr/ConnaturalActorRoot", "click Battle/inputpanel/btn_bomb", "wait 240",
            "dump LevelObjectMgr/ConnaturalActorRoot", "dump Battle/inputpanel/btn_bomb");

        // The burst fells the first rifleman (100 HP) ahead; the one beside him stays.
        Assert.Matches("ConnaturalActorRoot\n +Enemy_1(.|\n)* +Enemy_1(.|\n)*ConnaturalActorRoot\n +Enemy_1\n", dump);
        Assert.Equal(1, Regex.Matches(dump.Substring(dump.LastIndexOf("ConnaturalActorRoot")), "Enemy_1").Count);
        Assert.Matches("btn_bomb sprite=btn_bomb\n +Label label=\"0\"", dump);
    }
}
