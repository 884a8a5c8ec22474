using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Chapter 2's convoy (120101) and crossing (120102, the prologue's cut scenes and the tank), each
/// reached from the story map (the rifle's parts list the levels; the map opens on the one chosen),
/// played by the player program in a process of its own on an account past the tutorial with
/// level 110101 passed.
/// </summary>
public class ConvoyAndCrossingJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("convoycrossing");

    public ConvoyAndCrossingJobTests()
    {
        TestGame.PastTutorial(persistent);
        var levels = new StorageLevelModel();
        levels.Load(GoodsFactory.Types.TFire_LEVEL.ToString());
        foreach (int id in new[] { 110101, 120101, 120102 })
        {
            levels.AddLocalData(new StorageLevelData { levelID = id, levelState = id == 110101 ? 1 : 0 });
        }
        PlayerPrefs.Save();
    }

    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    /// <summary>From the main menu to the level's fight: the rifle's parts, the level's row, the map's fight button.</summary>
    string Play(int level, params string[] lines)
    {
        return TestGame.Play(persistent, new[] { "click MainMenu/base/btn_weapon", "wait 60", "click Storage/info/underInfo/upMat/btn_add",
            "wait 30", "click Pieces/scroll/grid/" + level + "/btn_goto", "wait 60", "click Level/LevelInfo/btnBattle", "wait 60" }.Concat(lines).ToArray());
    }

    static float[] Progress(string dump)
    {
        return Regex.Matches(dump, @"progress value=([0-9.]+)").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void TheConvoyIsWonWhenTheTruckArrivesAndLostWhenTheRiflemenDestroyIt()
    {
        string won = Play(120101, "wait 480", "dump Battle/prompt1", "wait 600", "dump Battle/prompt1", "wait 600", "dump LevelClearance");
        float[] progress = Progress(won);
        Assert.True(progress[0] > 0.1f && progress[1] > progress[0], won);
        Assert.Matches("LevelClearance\n  success\n(    .*\n)*  fail \\(inactive\\)", won);

        // Auto-fire off: the hero leaves the riflemen to shoot at the truck.
        string lost = Play(120101, "click Battle/view_option", "wait 1200", "dump Battle/prompt1", "dump LevelClearance");
        Assert.True(Progress(lost)[0] < 0.9f, lost);
        Assert.Matches("LevelClearance\n  success \\(inactive\\)\n(    .*\n)*  fail\n", lost);
    }

    [Fact]
    public void SkippingTheCrossingsFirstCutSceneGivesTheBattleBack()
    {
        string dump = Play(120102, "dump Skip", "dump Battle", "click Skip/btn_skip", "wait 30", "dump Battle");

        Assert.Contains("btn_skip\n    Label label=\"Skip\"", dump);
        Assert.Contains("Battle (inactive)\n", dump);
        Assert.Matches("\nBattle\n  NormalEffect", dump);
    }

    [Fact]
    public void TheHeroDrivesTheTankAndFiresItThenLeavesItAndTheLastCutSceneEndsTheCrossingOnTheStoryMap()
    {
        string dump = Play(120102, "click Skip/btn_skip", "wait 30",
            "hold Battle/RockerMove", "move Battle/RockerMove 0 80", "wait 90", "lift Battle/RockerMove", "wait 10",
            "dump Battle/BtnEnterVehicler", "click Battle/BtnEnterVehicler", "wait 300", "dump Battle/BtnExitVehicler",
            "dump LevelObjectMgr/SceneFlocksRoot", "pos Tank_1",
            "hold Battle/RockerMove", "move Battle/RockerMove 0 80", "wait 60", "lift Battle/RockerMove", "pos Tank_1",
            "dump Hero_1", "click Battle/BtnExitVehicler", "wait 1", "pos Hero_1", "dump Battle/BtnExitVehicler", "wait 600", "dump LevelClearance/success",
            "dump Client/UI Root", "click LevelClearance/success/btns/exit", "wait 400", "dump Level/ChapterInfo", "dump Client/UI Root");

        Assert.Contains("BtnEnterVehicler\n", dump);
        Assert.Contains("BtnExitVehicler\n", dump);
        // The tank's gun brought both riflemen of flock 0 down, so the trigger of the last cut scenes came.
        Assert.Contains("EnemyGroupTrigger_1_1", dump);
        Assert.Contains("Tank_1 (2.0, 0.0, 6.0)\n", dump);
        Assert.Matches("Tank_1 \\(2.0, 0.0, [7-9]\\.[0-9]\\)\n", dump);
        // Inside, the hero rides hidden in the tank; out, he stands above it and the button goes.
        Assert.Contains("Hero_1 (inactive)\n", dump);
        Assert.Contains("Hero_1 (2.0, 3.0, 8.4)\nBtnExitVehicler (inactive)", dump);
        Assert.Matches("\nsuccess\n(  .*\n)*  btns", dump);
        Assert.Contains("ChapterInfo\n  lblChapter label=", dump);
        // The last cut scenes' Skip view is closed with them: not over the clearance, nor the story map.
        Assert.DoesNotContain("\n  Skip\n", dump);
    }
}
