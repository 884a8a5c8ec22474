extern alias server;
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The endless run from the endless screen's start button, on a storage where its story level
/// 110103 is passed, with the stand-in game server taking the uploaded score.
/// </summary>
public class EndlessJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("endless");
    readonly server::GameServer.Server gameServer;

    public EndlessJobTests()
    {
        TestGame.ForgetAccount(typeof(EndlessMgr));
        gameServer = TestGame.StartServer();
    }

    public void Dispose()
    {
        Headless.Quit();
        gameServer.Stop();
        PlayerPrefs.DeleteAll();
        TestGame.ForgetAccount(typeof(EndlessMgr));
        TestGame.Remove(persistent);
    }

    static Transform Ui(string path)
    {
        Transform t = UIRoot.list[0].transform.Find(path);
        return t != null && t.gameObject.activeInHierarchy ? t : null;
    }

    static string Label(string path)
    {
        return Ui(path).GetComponent<UILabel>().text;
    }

    static void Click(string path)
    {
        Assert.True(UICamera.Click(Ui(path).gameObject));
    }

    /// <summary>A start with 110103 passed, a name taken from the server, up to the endless screen.</summary>
    void OpenEndless()
    {
        TestGame.Boot(persistent);
        LevelPatternMgr.Instance.UnLockLevelByLevelID(110103);
        LevelPatternMgr.Instance.SetLevelData(110103, 1, 0, 0, 1);
        Headless.Quit();
        TestGame.ForgetAccount(typeof(EndlessMgr));
        TestGame.Boot(persistent);
        UserMgr.Instance.SetUID(0);
        Click("MainMenu/Container/btn_athletics");
        TestGame.RunUntil(() => Ui("ChangeName/btnYes") != null);
        Click("ChangeName/btnYes");
        TestGame.RunUntil(() => !UserMgr.Instance.IsNewUser());
        Click("MainMenu/Container/btn_athletics");
        TestGame.RunUntil(() => Ui("Endless") != null);
    }

    [Fact]
    public void StartRunsWavesWhoseKillsScoreAndQuittingUploadsTheRunToTheRanking()
    {
        OpenEndless();
        float gold = CurrencyMgr.Instance.Gold;

        // Wave 1's two raiders fall to the hero's fire, each dropping 20 gold, then wave 2 comes.
        Click("Endless/Rank/btn_start");
        for (int i = 0; i < 1200 && (Ui("Battle/EndlessHint/wave") == null || Label("Battle/EndlessHint/wave") != "第2波"); i++) Headless.Step();
        Assert.Equal("第2波", Label("Battle/EndlessHint/wave"));
        Assert.Equal(gold + 40, (float)CurrencyMgr.Instance.Gold);
        string score = Label("Battle/lastScore/Label");
        Assert.Equal("300", score);
        Assert.Equal(score, Label("Battle/highScore/Label"));

        // Quitting from the settings ends the run: its score is shown and uploaded with the best
        // wave cleared, and the exit goes back to the endless screen, whose ranking comes from the server.
        Click("Battle/btn_setting");
        TestGame.RunUntil(() => Ui("Setting/Container/btn_clear") != null);
        Click("Setting/Container/btn_clear");
        TestGame.RunUntil(() => Ui("LevelClearance/success/score/Label") != null);
        Assert.Equal(score, Label("LevelClearance/success/score/Label"));
        // Behind the end screen the level no longer fires, scores or earns.
        Headless.RunFrames(600);
        Assert.Equal(gold + 40, (float)CurrencyMgr.Instance.Gold);
        Click("LevelClearance/success/btns/exit");
        TestGame.RunUntil(() => Ui("Endless/Rank/rank/rank1/score") != null);
        Assert.Equal(score, Label("Endless/show/highest/score"));
        Assert.Equal((string)UserMgr.Instance.GetNickName(), Label("Endless/Rank/rank/rank1/name"));
        Assert.Equal("1", Label("Endless/Rank/rank/rank1/wave"));
        Assert.Equal(score, Label("Endless/Rank/rank/rank1/score"));
    }

    [Fact]
    public void TheRunEndsOnceWhenTheHeroFallsBeforeTheWavesTimeRunsOut()
    {
        OpenEndless();
        int ends = 0;
        Callback ended = () => ends++;
        Messenger.AddListener("MSG_ENDLESS_BATTLE_FINISH", ended);
        Click("Endless/Rank/btn_start");
        TestGame.RunUntil(() => Ui("Battle/view_option") != null);
        Click("Battle/view_option");
        for (int i = 0; i < 6000 && Ui("LevelClearance/success/score/Label") == null; i++) Headless.Step();
        TestGame.RunUntil(() => Ui("LevelClearance/success/score/Label") != null);
        // The hero has fallen to the raiders; the wave's 180 s run out behind the end screen.
        Headless.RunFrames(181 * 60);
        Messenger.RemoveListener("MSG_ENDLESS_BATTLE_FINISH", ended);
        CVar.GetSafeCvar(GameSet.EnableAutoFire, true).Boolean = true;
        Click("LevelClearance/success/btns/exit");
        TestGame.RunUntil(() => Ui("Endless") != null);
        Assert.Equal(1, ends);
    }
}
