using System;
using Xunit;

/// <summary>
/// The tutorial (GuideMgr and the Guide view), played by the player program in a process of its
/// own, so the guide's singletons start fresh and its progress is read from the persistent folder.
/// </summary>
public class TutorialJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("tutorialjob");

    public void Dispose()
    {
        TestGame.Remove(persistent);
    }

    [Fact]
    public void TheHallGuideLeadsANewAccountIntoLevel110101AndARestartDoesNotRepeatAFinishedStep()
    {
        // The guide lifts the button it points at onto its mask, so the click goes to Guide/bg/...
        string first = TestGame.Play(persistent, "dump Guide/tip", "dump Guide/bg",
            "click Guide/bg/btn_story", "wait 60", "dump Guide/tip",
            "click Guide/bg/btnBattle", "wait 300", "dump Guide/tip",
            "hold Battle/RockerMove", "move Battle/RockerMove 0 80", "wait 60", "lift Battle/RockerMove", "dump Guide/tip");

        Assert.Contains("tiplabel label=\"Tap here to start the story.\"", first);
        Assert.Matches("bg sprite=guide_mask\n +btn_story", first);
        Assert.Contains("tiplabel label=\"Tap to fight.\"", first);
        Assert.Contains("tiplabel label=\"Drag the left stick to walk to the marker.\"", first);
        Assert.Contains("tiplabel label=\"Hold the fire button to shoot the enemy.\"", first);

        string second = TestGame.Play(persistent, "dump Guide", "dump MainMenu/Container");

        Assert.Contains("bg (inactive)", second);
        Assert.Contains("tip (inactive)", second);
        Assert.Matches("Container\n(  .*\n)* +btn_story", second);
        Assert.Matches("\n  fingersClick sprite", second);
    }

    [Fact]
    public void TheMedkitHintShowsOnceWhenTheHeroIsHalfHurt()
    {
        TestGame.PastTutorial(persistent);
        // Auto-fire off (a saved setting, so switched once) lets the enemies bring the hero down.
        string[] fight = { "click MainMenu/Container/btn_story", "wait 60", "click Level/LevelInfo/btnBattle", "wait 60",
            "click Battle/view_option", "wait 1800", "dump Battle/PlayerStatus/slider_HP", "dump Guide/content" };

        Assert.Contains("content_label label=\"You are hurt: tap the medkit to heal.\"", TestGame.Play(persistent, fight));

        fight[4] = "wait 1";
        string again = TestGame.Play(persistent, fight);
        Assert.Contains("label_HP label=\"0\"", again);
        Assert.Contains("content_label label=\"\"", again);
    }
}
