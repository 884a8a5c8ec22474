extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Net;
using rallario;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The arena's team mode with the local robots, from the lobby as PvpJobTests reaches it: the
/// match, the battle of level 160101 with its view, the kills, and the end.
/// </summary>
public class ArenaJobTests : IDisposable
{
    readonly string persistent = Path.Combine(Path.GetTempPath(), "arena-" + Guid.NewGuid().ToString("N"));
    readonly server::GameServer.Server gameServer = new server::GameServer.Server();
    // The storage singletons outlive Headless.Init: the uid, the name and the level state are given back.
    readonly StorageModel uid = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_UID);
    readonly StorageModel nick = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_NickName);
    readonly string uidBefore, nickBefore;
    int? depotBefore; // -1: no record before
    readonly StorageLevelModel levels = LocalStorageMgr.Instance.GetLocalData<StorageLevelModel>(GoodsFactory.Types.TFire_LEVEL);
    const int Depot = 110103; // LevelAttr 160101 (the arena) unlocks when this level is passed

    public ArenaJobTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        gameServer.Start(port);
        HttpConfig.URL = "http://127.0.0.1:" + port + "/";
        uidBefore = uid.SaveValue;
        nickBefore = nick.SaveValue;
    }

    public void Dispose()
    {
        Headless.Quit();
        gameServer.Stop();
        uid.SaveValue = uidBefore;
        nick.SaveValue = nickBefore;
        if (depotBefore >= 0) LevelPatternMgr.Instance.SetLevelData(Depot, 0, 0, 0, depotBefore.Value);
        if (depotBefore == -1)
        {
            levels.Datas.Remove(levels.GetLocalData(Depot));
            levels.SaveCount = levels.SaveCount - 1;
            levels.Save();
        }
        if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
    }

    static string Repo()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
        return d.FullName;
    }

    void Boot()
    {
        Headless.Init(Path.Combine(Repo(), "Assets"), persistent);
        SceneManager.LoadScene(0);
        Headless.RunFrames(300);
    }

    /// <summary>A start that leaves the depot passed or not, then the next start, up to the main menu.</summary>
    void Start(bool depotPassed)
    {
        Boot();
        if (!depotBefore.HasValue) depotBefore = levels.GetLocalData(Depot) == null ? -1 : (int)levels.GetLocalData(Depot).levelState;
        LevelPatternMgr.Instance.UnLockLevelByLevelID(Depot);
        LevelPatternMgr.Instance.SetLevelData(Depot, 0, 0, 0, depotPassed ? 1 : 0);
        Headless.Quit();
        Boot();
    }

    static T RunUntil<T>(Func<T> found) where T : class
    {
        for (int i = 0; i < 600 && found() == null; i++)
        {
            Headless.Step();
            System.Threading.Thread.Sleep(5);
        }
        if (found() == null) Assert.Fail(string.Join("\n", Headless.Log.Skip(Math.Max(0, Headless.Log.Count - 25))));
        return found();
    }

    static T Shown<T>() where T : Component
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        return found != null && found.gameObject.activeInHierarchy ? found : null;
    }

    static GameObject Menu(string path)
    {
        return HallSys.Instance.GetUIMainMenu().transform.Find(path).gameObject;
    }

    static string Label(Component root, string path)
    {
        return root.transform.Find(path).GetComponent<UILabel>().text;
    }

    static T Ask<T>(CSCmdType cmd, ProtoBuf.IExtensible body) where T : class
    {
        T answer = null;
        HttpHelper.HandlerDelegate listener = msg => answer = msg.Body<T>();
        HttpHelper.HH.AddListener(cmd + 1, listener);
        HttpHelper.HH.SendMsg(cmd, body);
        RunUntil(() => answer);
        HttpHelper.HH.RemoveListener(cmd + 1, listener);
        return answer;
    }

    /// <summary>A role made, scored and matched on the server through the game's packets.</summary>
    static void Role(string name, int score)
    {
        UserMgr.Instance.SetUID(0);
        UserMgr.Instance.SetUID(Ask<CSCreateRoleRes>(CSCmdType.CS_CREATE_ROLE_REQ, new CSCreateRoleReq { Name = name }).RoleData.Uid);
        Ask<CSUploadScoreRes>(CSCmdType.CS_UPLOAD_SCORE_REQ, new CSUploadScoreReq { rank_type = (int)RankType.RT_PVP, score = score });
        Ask<CSMatchRes>(CSCmdType.CS_MATCH_REQ, new CSMatchReq { match_type = 1, role_attack = 30, role_hp = 900 });
    }

    /// <summary>A rival scored and matched on the server, then the player's own role, up to the lobby.</summary>
    UIPVPRank Lobby()
    {
        Start(true);
        Role("Rival", 300);
        Role("Me", 0);
        UserMgr.Instance.SetNickName("Me");
        UICamera.Click(Menu("Container/btn_pvp"));
        return RunUntil(() => Shown<UIPVPRank>());
    }

    [Fact]
    public void TeamModeFightsTheRobotsInTheArenaUntilTheClearanceCountsTheKills()
    {
        UIPVPRank lobby = Lobby();
        StorageAthleticsData team = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics)
            .GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode);
        int battlesBefore = (int)team.TotalBattle;
        UICamera.Click(lobby.transform.Find("LeftContain/btnTeam").gameObject);
        UICamera.Click(lobby.transform.Find("CenterContain/Dynamic/mapTen").gameObject);
        UICamera.Click(lobby.transform.Find("CenterContain/btnBattle").gameObject);
        RunUntil(() => Shown<UIMatching>());

        // The match seats the player and nine robots, then the arena opens with the team battle's view.
        for (int i = 0; i < 3000 && Shown<UIPVPBattleInfo>() == null; i++) Headless.Step();
        UIPVPBattleInfo battle = RunUntil(() => Shown<UIPVPBattleInfo>());
        PVPBattleMgr fight = PVPBattleMgr.Instance;
        Assert.Equal("Level_3", SceneManager.GetActiveScene().name);
        Assert.Equal(10, fight.polices.Count + fight.bandits.Count);
        Assert.Equal("30", Label(battle, "MatchInfo/lblTotalKill"));

        // The robots fight: every kill is counted to the killer's team and shown.
        for (int i = 0; i < 3600 && fight.totalPoliceKill + fight.totalBanditKill == 0; i++) Headless.Step();
        Assert.NotEqual(0, fight.totalPoliceKill + fight.totalBanditKill);
        Assert.Equal(fight.polices.Sum(p => p.attackEntry.Count), fight.totalPoliceKill);
        Assert.Equal(fight.totalPoliceKill.ToString(), Label(battle, "MatchInfo/lblPoliceKill"));
        Assert.Equal(fight.totalBanditKill.ToString(), Label(battle, "MatchInfo/lblBanditKill"));

        // At 30 kills or when the level's time is up, the clearance shows the teams' kills and the match is stored.
        for (int i = 0; i < 15000 && Shown<UIPVPClearance>() == null; i++) Headless.Step();
        UIPVPClearance end = Shown<UIPVPClearance>();
        Assert.NotNull(end);
        Assert.Equal(fight.totalPoliceKill.ToString(), end.lblPoliceKill.text);
        Assert.Equal(fight.totalBanditKill.ToString(), end.lblBanditKill.text);
        Assert.Equal(fight.IsOwnWin, end.goSuccess.activeSelf);
        Assert.Equal(battlesBefore + 1, (int)team.TotalBattle);
    }
}
