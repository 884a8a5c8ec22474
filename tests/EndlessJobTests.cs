extern alias server;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The endless run from the endless screen's start button, on a storage where its story level
/// 110103 is passed, with the stand-in game server taking the uploaded score.
/// </summary>
public class EndlessJobTests : IDisposable
{
    readonly string persistent = Path.Combine(Path.GetTempPath(), "endless-" + Guid.NewGuid().ToString("N"));
    readonly server::GameServer.Server gameServer = new server::GameServer.Server();

    public EndlessJobTests()
    {
        ForgetAccount();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        gameServer.Start(port);
        HttpConfig.URL = "http://127.0.0.1:" + port + "/";
    }

    public void Dispose()
    {
        Headless.Quit();
        gameServer.Stop();
        PlayerPrefs.DeleteAll();
        ForgetAccount();
        if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
    }

    /// <summary>The account's singletons outlive Headless.Init (see ChallengeJobTests), and so does the endless screen's, which the run leaves open.</summary>
    static void ForgetAccount()
    {
        foreach (Type t in new[] { typeof(LocalStorageMgr), typeof(CurrencyMgr), typeof(GunMgr), typeof(ItemMgr), typeof(RoleMgr), typeof(ExpLevelMgr), typeof(LevelPatternMgr), typeof(UserMgr), typeof(EndlessMgr) })
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (f.FieldType == t) f.SetValue(null, null);
            }
        }
    }

    void Boot()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
        Headless.Init(Path.Combine(d.FullName, "Assets"), persistent);
        SceneManager.LoadScene(0);
        Headless.RunFrames(300);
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

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Headless.Step();
            System.Threading.Thread.Sleep(2);
        }
        Assert.True(done());
    }

    [Fact]
    public void StartRunsWavesWhoseKillsScoreAndQuittingUploadsTheRunToTheRanking()
    {
        Boot();
        LevelPatternMgr.Instance.UnLockLevelByLevelID(110103);
        LevelPatternMgr.Instance.SetLevelData(110103, 1, 0, 0, 1);
        Headless.Quit();
        ForgetAccount();
        Boot();
        UserMgr.Instance.SetUID(0);
        Click("MainMenu(Clone)/Container/btn_athletics");
        RunUntil(() => Ui("ChangeName(Clone)/btnYes") != null);
        Click("ChangeName(Clone)/btnYes");
        RunUntil(() => !UserMgr.Instance.IsNewUser());
        Click("MainMenu(Clone)/Container/btn_athletics");
        RunUntil(() => Ui("Endless(Clone)") != null);
        float gold = CurrencyMgr.Instance.Gold;

        // Wave 1's two raiders fall to the hero's fire, each dropping 20 gold, then wave 2 comes.
        Click("Endless(Clone)/Rank/btn_start");
        RunUntil(() => Ui("Battle(Clone)/EndlessHint/wave") != null && Label("Battle(Clone)/EndlessHint/wave") == "第2波");
        Assert.Equal(gold + 40, (float)CurrencyMgr.Instance.Gold);
        string score = Label("Battle(Clone)/lastScore/Label");
        Assert.Equal("300", score);
        Assert.Equal(score, Label("Battle(Clone)/highScore/Label"));

        // Quitting from the settings ends the run: its score is shown and uploaded with the best
        // wave cleared, and the exit goes back to the endless screen, whose ranking comes from the server.
        Click("Battle(Clone)/btn_setting");
        RunUntil(() => Ui("Setting(Clone)/Container/btn_clear") != null);
        Click("Setting(Clone)/Container/btn_clear");
        RunUntil(() => Ui("LevelClearance(Clone)/success/score/Label") != null);
        Assert.Equal(score, Label("LevelClearance(Clone)/success/score/Label"));
        RunUntil(() => Ui("LevelClearance(Clone)/success/btns/exit") != null);
        Click("LevelClearance(Clone)/success/btns/exit");
        RunUntil(() => Ui("Endless(Clone)/Rank/rank/rank1/score") != null);
        Assert.Equal((string)UserMgr.Instance.GetNickName(), Label("Endless(Clone)/Rank/rank/rank1/name"));
        Assert.Equal("1", Label("Endless(Clone)/Rank/rank/rank1/wave"));
        Assert.Equal(score, Label("Endless(Clone)/Rank/rank/rank1/score"));
    }
}
