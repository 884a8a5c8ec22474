/*
 * Drives the main menu's challenge and endless buttons through a real game boot against a game
 * server that TestGame starts locally. Store boots the game, writes story level state and quits,
 * so a later Boot reads that state back as a fresh launch; Start adds that second boot. Find,
 * Label and Click resolve paths under the first UIRoot and treat inactive objects as absent. Each
 * test begins with no account, and Dispose quits the game, stops the server and clears prefs,
 * account and folder, so no state reaches the next test.
 */
extern alias server;
using System;
using Net;
using rallario;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's challenge and endless modes, from the start as the player program makes it.
/// Both open once their story level is passed (LevelAttr.unlock1 of 150101 and 140101); the
/// state after that level is stored through the game's own level storage.
/// </summary>
public class ChallengeJobTests : IDisposable
{
    /// <summary>
    /// A temporary folder named for this class, given to every Boot and deleted in Dispose.
    /// </summary>
    readonly string persistent = TestGame.TempFolder("challenge");
    readonly server::GameServer.Server gameServer;

    public ChallengeJobTests()
    {
        // Forgets any account left by an earlier run before the server starts, so each test begins
        // as a new player.
        TestGame.ForgetAccount();
        gameServer = TestGame.StartServer();
    }

    public void Dispose()
    {
        // Teardown runs in reverse of setup: the game first, then the server, then stored prefs,
        // account and folder.
        Headless.Quit();
        gameServer.Stop();
        PlayerPrefs.DeleteAll();
        TestGame.ForgetAccount();
        TestGame.Remove(persistent);
    }

    /// <summary>A first start that stores the story levels as passed or as only unlocked.</summary>
    void Store(bool passed, params int[] storyLevels)
    {
        TestGame.Boot(persistent);
        foreach (int level in storyLevels)
        {
            LevelPatternMgr.Instance.UnLockLevelByLevelID(level);
            // Only the last argument varies: 1 stores the level as passed, 0 as only unlocked.
            LevelPatternMgr.Instance.SetLevelData(level, 1, 0, 0, passed ? 1 : 0);
        }
        // Quitting ends this first launch, so the stored levels are read back by the next Boot.
        Headless.Quit();
    }

    /// <summary>The game started again on that storage.</summary>
    void Start(bool passed, params int[] storyLevels)
    {
        Store(passed, storyLevels);
        TestGame.Boot(persistent);
    }

    static GameObject Find(string path)
    {
        Transform t = UIRoot.list[0].transform.Find(path);
        // Inactive objects count as absent, so a null result means the path is hidden or was never
        // built.
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    static string Label(string path)
    {
        // Find returns null for a missing or hidden path, so this throws instead of returning a
        // wrong label.
        return Find(path).GetComponent<UILabel>().text;
    }

    static void Click(string path)
    {
        UICamera.Click(Find(path));
    }

    [Fact]
    public void ALockedModeShowsWhichLevelUnlocksItAndOpensNothing()
    {
        // Both levels are unlocked but not passed, so both modes stay locked.
        Start(false, 110102, 110103);
        Assert.NotNull(Find("MainMenu/Container/btn_challenge/lock"));

        Click("MainMenu/Container/btn_challenge");
        // A few frames let the tip open before its label is read.
        Headless.RunFrames(5);
        Assert.Equal("通关Bridge解锁", Label("Tip/show/Label"));
        Click("MainMenu/Container/btn_athletics");
        Headless.RunFrames(30);
        Assert.Equal("通关Depot解锁", Label("Tip/show/Label"));
        // Nothing opened: no mode screen and no naming window, and the main menu is still shown.
        Assert.Null(Find("Challenge"));
        Assert.Null(Find("Endless"));
        Assert.Null(Find("ChangeName"));
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void APassedStoryLevelOpensTheChallengeScreenWhoseModeEntersItsLevel()
    {
        // The level is played by the player program, so that its battle stays in that process.
        Store(true, 110102);
        // The dump lines write subtrees into the returned text, which the regexes below check.
        string dump = TestGame.Play(persistent, "dump MainMenu/Container/btn_challenge",
            "click MainMenu/Container/btn_challenge", "wait 30", "dump Challenge/top/Sprite/spr_gold",
            "click Challenge/view/container/modeKind1", "wait 120", "dump Agent", "dump LevelObjectMgr/ConnaturalActorRoot");

        // The lock child is listed as inactive, so the challenge button is unlocked.
        Assert.Matches("btn_challenge[^\n]*\n +lock \\(inactive\\)", dump);
        Assert.Matches("spr_gold[^\n]*\n +Label label=\"5000\"", dump);
        Assert.Matches("Agent\n +Hero_1", dump);
        // Enemy_1 appears at least twice under the root, so several enemies were spawned.
        Assert.Matches("ConnaturalActorRoot\n +Enemy_1\n(.*\n)* +Enemy_1", dump);
    }

    [Fact]
    public void ANewPlayerNamesARoleThenTheEndlessScreenShowsTheServersWaveRanking()
    {
        Start(true, 110103);
        // The UID is set to 0 before the click; the test then expects the naming window.
        UserMgr.Instance.SetUID(0);

        Click("MainMenu/Container/btn_athletics");
        TestGame.RunUntil(() => Find("ChangeName") != null);
        // The suggested name starts with Player and must come back as the server's nickname.
        string name = Find("ChangeName/iptName").GetComponent<UIInput>().value;
        Assert.StartsWith("Player", name);
        Click("ChangeName/btnYes");
        TestGame.RunUntil(() => !UserMgr.Instance.IsNewUser());
        Assert.Equal(name, (string)UserMgr.Instance.GetNickName());

        // The score an endless run uploads at its end.
        bool uploaded = false;
        HttpHelper.HandlerDelegate onUpload = msg => uploaded = true;
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_SCORE_RES, onUpload);
        // Uploads a wave-ranking score of 900 at wave 6, as an endless run would, and waits for
        // the reply so the ranking below includes it.
        HttpHelper.HH.SendMsg(CSCmdType.CS_UPLOAD_SCORE_REQ, new CSUploadScoreReq { rank_type = (int)RankType.RT_WAVE, score = 900, wave_num = 6 });
        TestGame.RunUntil(() => uploaded);
        // The listener is removed so it does not outlive this test.
        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_SCORE_RES, onUpload);
        Click("MainMenu/Container/btn_athletics");
        TestGame.RunUntil(() => Find("Endless") != null);
        Assert.Null(Find("MainMenu"));
        Assert.Equal(name, Label("Endless/Rank/rank/rank1/name"));
        Assert.Equal("6", Label("Endless/Rank/rank/rank1/wave"));
        Assert.Equal("900", Label("Endless/Rank/rank/rank1/score"));
        // No second row: this player is the only one ranked on this server.
        Assert.Null(Find("Endless/Rank/rank/rank2/name"));
        Assert.Equal("1", Label("Endless/Rank/rank/myrank/rank"));
    }
}
