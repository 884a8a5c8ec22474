using System;
using System.Linq;
using Xunit;

/// <summary>
/// The story mode: the main menu's story button, the level select, level 110101 with its battle
/// HUD, and its end. Played by the player program (player/) in a process of its own on a fresh
/// persistent folder past the tutorial, so the account is the seeded one (5000 gold, the rifle R1) and the game's
/// singletons of this process stay untouched. The hero fights with the HUD's auto-fire, on as the
/// game ships.
/// </summary>
public class StoryJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("storyjob");

    public StoryJobTests()
    {
        TestGame.PastTutorial(persistent);
    }

    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    /// <summary>Runs the player on the script, from the start to the level select's fight button, and returns its dumps.</summary>
    string Play(params string[] lines)
    {
        string output = TestGame.Play(persistent, new[] { "click MainMenu/Container/btn_story", "wait 60", "dump Level/ChapterInfo",
            "click Level/LevelInfo/btnBattle" }.Concat(lines).ToArray());
        Assert.Contains("lblChapter label=\"Outpost\"", output);
        return output;
    }

    [Fact]
    public void TheLevelSelectsFightButtonEntersLevel110101WithTheHeroArmedAndTheBattleHud()
    {
        string dump = Play("wait 90", "dump Battle/PlayerStatus", "dump Battle/weapon/weaponBG", "dump Agent",
            "dump LevelObjectMgr/ConnaturalActorRoot");

        Assert.Contains("label_playername label=\"Ranger\"", dump);
        Assert.Matches("label_HP label=\"[1-9][0-9]*\"", dump);
        Assert.Contains("lbl_gun_name label=\"Rifle R1\"", dump);
        Assert.Matches("Hero_1\n +Bip01\n +hand_R\n +Gun_1101", dump);
        Assert.Matches("ConnaturalActorRoot\n +Enemy_1", dump);
    }

    [Fact]
    public void KillingTheEnemiesShowsTheClearanceAndStoresItsRewardsAndTheNextLevel()
    {
        string dump = Play("wait 900", "dump LevelClearance/success",
            "click LevelClearance/success/btns/exit", "wait 300", "dump MainMenu/top/Sprite/spr_gold",
            "click MainMenu/Container/btn_story", "wait 60", "dump Level/ChapterInfo", "dump Level/ChapterMap/bottom");

        Assert.Contains("num label=\"X200\"", dump);
        Assert.Contains("Label label=\"Rifle parts*5\"", dump);
        Assert.Matches("item1\n +state1 sprite=xingxing\n +text label=\"Pass the level\"", dump);
        // Back in the hall: the level's gold is kept, and the map opens on the level it unlocked.
        Assert.Matches("spr_gold[^\n]*\n +Label label=\"5200\"", dump);
        Assert.Contains("lblChapter label=\"Bridge\"", dump);
        Assert.Contains("lblNum label=\"3/15\"", dump);
    }

    [Fact]
    public void ChapterOnesFiveLevelsAtThreeStarsGrantItsRewardOnceAndTheMapMovesOnToTheHardLevels()
    {
        var lines = Enumerable.Range(0, 4).SelectMany(i => new[] { "wait 1500", "click LevelClearance/success/btns/exit", "wait 300",
            "click MainMenu/Container/btn_story", "wait 60", "click Level/LevelInfo/btnBattle" }).ToList();
        lines.AddRange(new[] { "wait 1500", "dump LevelClearance/success/btns", "click LevelClearance/success/btns/exit", "wait 300",
            "click MainMenu/Container/btn_story", "wait 60", "dump Level/ChapterInfo", "dump Level/ChapterMap/bottom",
            "click Level/ChapterMap/bottom/btnNormal", "wait 60", "dump Level/ChapterMap/bottom",
            "click Level/ChapterMap/bottom/BoxReward/txtBox", "wait 200", "dump Award", "dump Level/Top/Sprite/spr_diamond",
            // the closed window is destroyed 20 s later; the second click opens a new one
            "click Award/bg", "wait 1300", "click Level/ChapterMap/bottom/BoxReward/txtBox", "wait 200", "dump Award",
            "dump Level/Top/Sprite/spr_diamond" });
        string dump = Play(lines.ToArray());

        // 110105, the last normal level, offers no next level; the map opens on the hard level it unlocked.
        Assert.Contains("nextlevel (inactive)", dump);
        Assert.Contains("lblChapter label=\"Outpost (hard)\"", dump);
        Assert.Matches("(?s)lblNum label=\"0/15\".*lblNum label=\"15/15\"", dump);
        // The first click grants Reward 301 (50 diamonds on the 200 the account starts with), the second only shows it got.
        Assert.Matches("(?s)txtGet\n.*spr_diamond\n +Label label=\"250\"\n.*txtGet \\(inactive\\)\n +txtGot\n.*spr_diamond\n +Label label=\"250\"", dump);
    }
}
