using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The level features of chapter 1, played in order by the player program in a process of its own
/// on a fresh persistent folder past the tutorial: the gun offer's three steps, the switch that
/// wins 110203, the target tips of 110102 and the boss of 110205. The hero fights with auto-fire,
/// and walks to a switch on the held move rocker.
/// </summary>
public class LevelFeatureJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("featurejob");

    public LevelFeatureJobTests()
    {
        TestGame.PastTutorial(persistent);
    }


    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    /// <summary>From the main menu into the story's current level; after each part, its clearance closed and the next level entered.</summary>
    string Play(params string[][] levels)
    {
        var lines = new List<string> { "click MainMenu/Container/btn_story", "wait 60", "click Level/LevelInfo/btnBattle" };
        for (int i = 0; i < levels.Length; i++)
        {
            if (i > 0) lines.AddRange(new[] { "click LevelClearance/success/btns/exit", "wait 300", "click MainMenu/Container/btn_story", "wait 60", "click Level/LevelInfo/btnBattle" });
            lines.AddRange(levels[i]);
        }
        return TestGame.Play(persistent, lines.ToArray());
    }

    /// <summary>The hero walks forward for that many frames on the held move rocker.</summary>
    static string[] Walk(int frames)
    {
        return new[] { "hold Battle/RockerMove", "move Battle/RockerMove 0 100", "wait " + frames, "lift Battle/RockerMove" };
    }

    static string[][] Won(int count)
    {
        return Enumerable.Repeat(new[] { "wait 1500" }, count).ToArray();
    }

    /// <summary>The levels up to the hard depot won, the depot by walking to its door.</summary>
    static string[][] ToTheHardDepot(params string[] inDepot)
    {
        return Won(7).Concat(new[] { new[] { "wait 90" }.Concat(inDepot).Concat(Walk(90)).Concat(new[] { "wait 300" }).ToArray() }).ToArray();
    }

    [Fact]
    public void TheGunOfferComesAtTheDepotSwitchThenWhenHurtThenAtTheHardBridgeSwitchAndGivesItsGun()
    {
        string[] take = { "dump PushGun", "click PushGun/blackbg", "wait 10", "dump Hero_1", "dump Battle/weapon/weaponBG", "wait 600", "dump Battle/weapon/weaponBG", "wait 900" };
        string dump = Play(Won(2).Concat(new[] { new[] { "wait 90" }.Concat(Walk(60)).Concat(take).ToArray(), new[] { "wait 600" }.Concat(take).ToArray() })
            .Concat(Won(2)).Concat(new[] { new[] { "wait 90" }.Concat(Walk(60)).Concat(take).ToArray() }).ToArray());

        // Step 2's shotgun is one the hero does not carry: it goes into his hand and its magazine runs down as he fires.
        Assert.Matches("(?s)discript label=\"A shotgun for the depot.*lbl_gun_name label=\"Shotgun S1\""
            + ".*discript label=\"Hurt\\? Take the better shotgun.*Gun_1101 \\(inactive\\).*Gun_1201\n"
            + ".*lbl_bullet label=\"8/8\"\n *lbl_gun_name label=\"Shotgun S1\".*lbl_bullet label=\"[0-7]/8\"\n *lbl_gun_name label=\"Shotgun S1\""
            + ".*discript label=\"The bridge needs a shotgun.*lbl_gun_name label=\"Shotgun S1\"", dump);
    }

    [Fact]
    public void TheHardDepotIsWonByWalkingToTheSwitchItsArrowPointsAt()
    {
        string[][] levels = ToTheHardDepot("dump Battle/NormalEffect/direct");
        levels[7] = levels[7].Concat(new[] { "dump LevelClearance/success/rewardcontainer/reward" }).ToArray();
        string dump = Play(levels);

        Assert.Contains("direct sprite=arrow\n  Label label=\"6m\"", dump);
        Assert.Contains("num label=\"X480\"", dump);
    }

    [Fact]
    public void TheBridgesTargetTipShowsAtTheStartAndIsTickedOffOnceTheRiflemenAreDown()
    {
        string dump = Play(Won(1).Concat(new[] { new[] { "wait 30", "dump Battle/TargetPanel", "wait 600", "dump Battle/TargetPanel/finish" } }).ToArray());

        Assert.Contains("tip\n    lbl_des label=\"Clear the riflemen off the bridge.\"", dump);
        Assert.Contains("finish (inactive)", dump);
        Assert.Contains("finish\n  lblDes label=\"The bridge is clear\"\n  sprBg sprite=\n  sprHook", dump);
    }

    [Fact]
    public void TheBossShowsItsHealthBarShellsTheHeroAndItsDeathClearsTheCommandPost()
    {
        var watch = Enumerable.Repeat(new[] { "wait 20", "dump EarlyWarningManager", "dump Battle/PlayerStatus/slider_HP" }, 30).SelectMany(l => l);
        string dump = Play(ToTheHardDepot().Concat(Won(1)).Concat(new[] { new[] { "wait 30", "dump Battle/bossBlood" }.Concat(watch)
            .Concat(new[] { "wait 1500", "dump LevelClearance/success/rewardcontainer/reward" }).ToArray() }).ToArray());

        Assert.Matches("bossBlood value=[0-9.]+\n  name label=\"Commander\"\n  num label=\"X5\"", dump);
        // The shell's warning circle shows, and its blast takes 150 at once (a rifleman's shot takes 25).
        Assert.Contains("EarlyWarningManager\n  Circle\n", dump);
        int[] hp = Regex.Matches(dump, "label_HP label=\"([0-9]+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.Contains(hp.Skip(1).Select((h, i) => hp[i] - h), drop => drop >= 150);
        Assert.Contains("num label=\"X560\"", dump);
    }
}
