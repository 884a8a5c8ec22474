using System.Collections.Generic;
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

    public override void Dispose()
    {
        // The battle is left as a player leaves it, back to the lobby and the hall, so the next battle starts afresh.
        if (Shown<UIPVPClearance>() != null)
        {
            UICamera.Click(Shown<UIPVPClearance>().goReturn);
            UICamera.Click(TestGame.RunUntil(() => Shown<UIPVPRank>()).transform.Find("Top/return").gameObject);
        }
        base.Dispose();
    }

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

    /// <summary>Team mode on the first map from the lobby, through the match, up to the battle's view.</summary>
    UIPVPBattleInfo TeamMatch(UIPVPRank lobby)
    {
        UICamera.Click(lobby.transform.Find("LeftContain/btnTeam").gameObject);
        UICamera.Click(lobby.transform.Find("CenterContain/Dynamic/mapTen").gameObject);
        UICamera.Click(lobby.transform.Find("CenterContain/btnBattle").gameObject);
        TestGame.RunUntil(() => Shown<UIMatching>());
        for (int i = 0; i < 3000 && Shown<UIPVPBattleInfo>() == null; i++) Headless.Step();
        return TestGame.RunUntil(() => Shown<UIPVPBattleInfo>());
    }

    [Fact]
    public void AScoreMatchFightsTheServersFightersToItsScoreAndTheGradeUpWindow()
    {
        UIPVPRank lobby = Lobby();
        // The role stands 5 below Silver (100), on the server and in its own record.
        TestGame.Ask<CSUploadScoreRes>(CSCmdType.CS_UPLOAD_SCORE_REQ, new CSUploadScoreReq { rank_type = (int)RankType.RT_PVP, score = 95 });
        StorageAthleticsData record = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics)
            .GetLocalData(StorageAthleticsModel.AthleticsMode.ScoreMode);
        record.Score = 95;
        UICamera.Click(lobby.transform.Find("CenterContain/btnBattle").gameObject);
        for (int i = 0; i < 3000 && Shown<UIPVPBattleInfo>() == null; i++) Headless.Step();
        TestGame.RunUntil(() => Shown<UIPVPBattleInfo>());
        Assert.Equal(10, PVPBattleMgr.Instance.polices.Count + PVPBattleMgr.Instance.bandits.Count);

        // The clearance shows the score the server gave; the record takes the server's total, past Silver's bound.
        for (int i = 0; i < 15000 && Shown<UIPVPClearance>() == null; i++) Headless.Step();
        UIPVPClearance end = TestGame.RunUntil(() => Shown<UIPVPClearance>());
        int total = TestGame.Ask<CSQueryRankRes>(CSCmdType.CS_QUERY_RANK_REQ, new CSQueryRankReq { rank_type = (int)RankType.RT_PVP, start = 1, end = 1 }).my_rank.score;
        Assert.Equal("积分       +" + (total - 95), end.lblScore.text);
        Assert.Equal(total, (int)record.Score);
        UIPVPUpRand up = TestGame.RunUntil(() => Shown<UIPVPUpRand>());
        Assert.Equal("grad_2", up.textTure.mainTexture.name);
    }

    [Fact]
    public void QuittingATeamMatchIsNotCountedAgainWhenItsTimeRunsOutBehindTheClearance()
    {
        UIPVPRank lobby = Lobby();
        StorageAthleticsData team = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics)
            .GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode);
        TeamMatch(lobby);

        UICamera.Click(Shown<UIBattle>().transform.Find("btn_setting").gameObject);
        UICamera.Click(TestGame.RunUntil(() => Shown<UISetting>()).transform.Find("Container/btn_quit").gameObject);
        TestGame.RunUntil(() => Shown<UIPVPClearance>());
        int battles = (int)team.TotalBattle;
        Headless.RunFrames(181 * 60);
        Assert.Equal(battles, (int)team.TotalBattle);
    }

    [Fact]
    public void TeamModeFightsTheRobotsInTheArenaUntilTheClearanceCountsTheKills()
    {
        UIPVPRank lobby = Lobby();
        StorageAthleticsData team = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics)
            .GetLocalData(StorageAthleticsModel.AthleticsMode.TeamMode);
        int battlesBefore = (int)team.TotalBattle;
        GunData riflemen = RoleAttr.Create(200001, false).defaultWeapons[0];
        float riflemenDamage = riflemen.curAttr.firePower;
        // The match seats the player and nine robots, then the arena opens with the team battle's view.
        UIPVPBattleInfo battle = TeamMatch(lobby);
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

        // The sides hold: no teammate kills the player, and robots kill robots of the other side.
        List<PVPBattleData> mine = fight.IsPolice(fight.ownerBattleData.agent) ? fight.polices : fight.bandits;
        Assert.DoesNotContain(fight.ownerBattleData.deadEntry, k => mine.Any(p => p.agent == k.attack));
        Assert.Contains(fight.polices.Concat(fight.bandits).SelectMany(p => p.attackEntry),
            k => !k.attack.IsOwner && !k.dead.IsOwner && fight.IsPolice(k.attack) != fight.IsPolice(k.dead));
        // Each robot, reborn or not, fires its own gun with its own damage; the riflemen's gun is left as it was.
        var robots = fight.polices.Concat(fight.bandits).Where(p => !p.matchData.IsOwner).ToList();
        Assert.All(robots, r => Assert.Equal(r.matchData.Damage, r.agent.WeaponComponent.GetCurrentWeapon().WeaponData.curAttr.firePower));
        Assert.True(robots.Select(r => r.matchData.Damage).Distinct().Count() > 1);
        Assert.Equal(riflemenDamage, (float)riflemen.curAttr.firePower);
        // The stopped robots stay quiet.
        Headless.RunFrames(60);
        Assert.DoesNotContain(Headless.Log, line => line.StartsWith("Exception"));
    }
}
