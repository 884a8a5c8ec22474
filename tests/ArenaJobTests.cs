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
public class ArenaJobTests : PvpAccountTests
{
    public ArenaJobTests() : base("arena") { }

    /// <summary>A start that passes the depot, then the player's own role made on the server, up to the lobby.</summary>
    UIPVPRank Lobby()
    {
        Start(true);
        UserMgr.Instance.SetUID(0);
        UserMgr.Instance.SetUID(TestGame.Ask<CSCreateRoleRes>(CSCmdType.CS_CREATE_ROLE_REQ, new CSCreateRoleReq { Name = "Me" }).RoleData.Uid);
        UserMgr.Instance.SetNickName("Me");
        UICamera.Click(Menu("Container/btn_pvp"));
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
