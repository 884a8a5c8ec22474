extern alias server;
using System;
using System.Linq;
using rallario;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The arena's team mode with the local robots, from the lobby as PvpJobTests reaches it (against
/// the stand-in server started in-process): the match, the battle of level 160101 with its view,
/// the kills, and the end.
/// </summary>
public class ArenaJobTests : IDisposable
{
    readonly string persistent = TestGame.TempFolder("arena");
    readonly server::GameServer.Server gameServer;
    // The storage singletons outlive Headless.Init: the uid, the name and the level state are given back.
    readonly StorageModel uid = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_UID);
    readonly StorageModel nick = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_NickName);
    readonly string uidBefore, nickBefore;
    int? depotBefore; // -1: no record before
    readonly StorageLevelModel levels = LocalStorageMgr.Instance.GetLocalData<StorageLevelModel>(GoodsFactory.Types.TFire_LEVEL);
    const int Depot = 110103; // LevelAttr 160101 (the arena) unlocks when this level is passed

    public ArenaJobTests()
    {
        gameServer = TestGame.StartServer();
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
        TestGame.Remove(persistent);
    }

    static T Shown<T>() where T : Component
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        return found != null && found.gameObject.activeInHierarchy ? found : null;
    }

    /// <summary>A start that passes the depot, the next start with a role made on the server, up to the lobby.</summary>
    UIPVPRank Lobby()
    {
        TestGame.Boot(persistent);
        depotBefore = levels.GetLocalData(Depot) == null ? -1 : (int)levels.GetLocalData(Depot).levelState;
        LevelPatternMgr.Instance.UnLockLevelByLevelID(Depot);
        LevelPatternMgr.Instance.SetLevelData(Depot, 0, 0, 0, 1);
        Headless.Quit();
        TestGame.Boot(persistent);
        UserMgr.Instance.SetUID(0);
        UserMgr.Instance.SetUID(TestGame.Ask<CSCreateRoleRes>(CSCmdType.CS_CREATE_ROLE_REQ, new CSCreateRoleReq { Name = "Me" }).RoleData.Uid);
        UserMgr.Instance.SetNickName("Me");
        UICamera.Click(HallSys.Instance.GetUIMainMenu().transform.Find("Container/btn_pvp").gameObject);
        return TestGame.RunUntil(() => Shown<UIPVPRank>());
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
        TestGame.RunUntil(() => Shown<UIMatching>());

        // The match seats the player and nine robots, then the arena opens with the team battle's view.
        for (int i = 0; i < 3000 && Shown<UIPVPBattleInfo>() == null; i++) Headless.Step();
        UIPVPBattleInfo battle = TestGame.RunUntil(() => Shown<UIPVPBattleInfo>());
        PVPBattleMgr fight = PVPBattleMgr.Instance;
        Assert.Equal("Level_3", SceneManager.GetActiveScene().name);
        Assert.Equal(10, fight.polices.Count + fight.bandits.Count);
        Assert.Equal("30", TestGame.Label(battle, "MatchInfo/lblTotalKill"));

        // The robots fight: every kill is counted to the killer's team and shown.
        for (int i = 0; i < 3600 && fight.totalPoliceKill + fight.totalBanditKill == 0; i++) Headless.Step();
        Assert.NotEqual(0, fight.totalPoliceKill + fight.totalBanditKill);
        Assert.Equal(fight.polices.Sum(p => p.attackEntry.Count), fight.totalPoliceKill);
        Assert.Equal(fight.totalPoliceKill.ToString(), TestGame.Label(battle, "MatchInfo/lblPoliceKill"));
        Assert.Equal(fight.totalBanditKill.ToString(), TestGame.Label(battle, "MatchInfo/lblBanditKill"));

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
