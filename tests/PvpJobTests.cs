/*
 * Tests the main menu's PVP entry against a game server started in-process. The abstract base
 * starts the server and snapshots the shared uid and nickname records, and on the first Start the
 * depot level's state; Dispose quits the engine, stops the server and writes those values back,
 * removing the depot record if none existed before. Start boots twice so the menu comes up with
 * the depot state set in the first boot. The tests create server roles through packets with Role,
 * reach the lobby with Lobby, and close any PVP screens still open before the base cleanup.
 */
extern alias server;
using System;
using System.Linq;
using Net;
using rallario;
using UnityEngine;
using Xunit;

/// <summary>
/// The PVP tests' account: the stand-in server started in-process, and the storage singletons,
/// which outlive Headless.Init, given back their uid, name and depot state at the end.
/// </summary>
public abstract class PvpAccountTests : IDisposable
{
    protected readonly string persistent;
    readonly server::GameServer.Server gameServer;
    /// <summary>
    /// Fetched once per test instance, before any boot, so Dispose can write the values from before
    /// the test back into these same objects.
    /// </summary>
    readonly StorageModel uid = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_UID);
    readonly StorageModel nick = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_NickName);
    readonly string uidBefore, nickBefore;
    /// <summary>
    /// Stays null until the first Start records it, so a later Start in the same test cannot
    /// overwrite the snapshot with a state the test itself set.
    /// </summary>
    int? depotBefore; // -1: no record before
    readonly StorageLevelModel levels = LocalStorageMgr.Instance.GetLocalData<StorageLevelModel>(GoodsFactory.Types.TFire_LEVEL);
    const int Depot = 110103; // LevelAttr 160101 (the arena) unlocks when this level is passed

    protected PvpAccountTests(string name)
    {
        persistent = TestGame.TempFolder(name);
        gameServer = TestGame.StartServer();
        uidBefore = uid.SaveValue;
        nickBefore = nick.SaveValue;
    }

    public virtual void Dispose()
    {
        Headless.Quit();
        gameServer.Stop();
        uid.SaveValue = uidBefore;
        nick.SaveValue = nickBefore;
        // With a null snapshot both comparisons are false, so nothing is restored when Start never
        // ran; a state of 0 or more is written back through SetLevelData.
        if (depotBefore >= 0) LevelPatternMgr.Instance.SetLevelData(Depot, 0, 0, 0, depotBefore.Value);
        if (depotBefore == -1)
        {
            // No record existed before the test: the one Start created is removed, the save count
            // is lowered by one to match, and the result is saved.
            levels.Datas.Remove(levels.GetLocalData(Depot));
            levels.SaveCount = levels.SaveCount - 1;
            levels.Save();
        }
        TestGame.Remove(persistent);
    }

    /// <summary>A start that leaves the depot passed or not, then the next start, up to the main menu.</summary>
    protected void Start(bool depotPassed)
    {
        TestGame.Boot(persistent);
        // Example: with no depot record GetLocalData returns null and the snapshot is -1; a record
        // in state 1 gives 1.
        if (!depotBefore.HasValue) depotBefore = levels.GetLocalData(Depot) == null ? -1 : (int)levels.GetLocalData(Depot).levelState;
        LevelPatternMgr.Instance.UnLockLevelByLevelID(Depot);
        // Unlocked first, then its state set to 1 when passed or 0 when not, the other three
        // values left at 0.
        LevelPatternMgr.Instance.SetLevelData(Depot, 0, 0, 0, depotPassed ? 1 : 0);
        // Quitting and booting again brings the main menu up with the depot state just written.
        Headless.Quit();
        TestGame.Boot(persistent);
    }

    protected static T Shown<T>() where T : Component
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        // Returns null unless the found component's object is active in the hierarchy, which lets
        // RunUntil poll until a screen shows.
        return found != null && found.gameObject.activeInHierarchy ? found : null;
    }

    protected static GameObject Menu(string path)
    {
        // Paths are relative to the main menu's transform; a path that is not found makes Find
        // return null and reading gameObject throw.
        return HallSys.Instance.GetUIMainMenu().transform.Find(path).gameObject;
    }
}

/// <summary>
/// The main menu's PVP button as the player program starts the game, against the stand-in server
/// started in-process: the lock, the name of a new user, the lobby's ranking and a match.
/// </summary>
public class PvpJobTests : PvpAccountTests
{
    public PvpJobTests() : base("pvp") { }

    public override void Dispose()
    {
        // The screens' managers outlive the world: the screens left open are closed as a player does.
        if (Shown<UIMatching>() != null)
        {
            UICamera.Click(Shown<UIMatching>().transform.Find("Button").gameObject);
            TestGame.RunUntil(() => Shown<UIPVPRank>());
        }
        if (Shown<UIScoreRank>() != null) UICamera.Click(Shown<UIScoreRank>().btnClose);
        if (Shown<UIPVPRank>() != null) UICamera.Click(Shown<UIPVPRank>().transform.Find("Top/return").gameObject);
        base.Dispose();
    }

    /// <summary>A role made, scored and matched on the server through the game's packets.</summary>
    static void Role(string name, int score)
    {
        UserMgr.Instance.SetUID(0);
        // The uid is cleared to 0 before the create request, then set to the uid the server gives
        // the new role; the upload and match below follow with that uid set.
        UserMgr.Instance.SetUID(TestGame.Ask<CSCreateRoleRes>(CSCmdType.CS_CREATE_ROLE_REQ, new CSCreateRoleReq { Name = name }).RoleData.Uid);
        // Uploads the score to the PVP ranking, then asks for a match with fixed attack 30 and hp
        // 900.
        TestGame.Ask<CSUploadScoreRes>(CSCmdType.CS_UPLOAD_SCORE_REQ, new CSUploadScoreReq { rank_type = (int)RankType.RT_PVP, score = score });
        TestGame.Ask<CSMatchRes>(CSCmdType.CS_MATCH_REQ, new CSMatchReq { match_type = 1, role_attack = 30, role_hp = 900 });
    }

    /// <summary>A rival scored and matched on the server, then the player's own role, up to the lobby.</summary>
    UIPVPRank Lobby()
    {
        // The depot is passed so the PVP button is unlocked; Rival with 300 is made before Me with
        // 0, so Me's uid is the one left set, and the nickname is set locally to match.
        Start(true);
        Role("Rival", 300);
        Role("Me", 0);
        UserMgr.Instance.SetNickName("Me");
        UICamera.Click(Menu("Container/btn_pvp"));
        return TestGame.RunUntil(() => Shown<UIPVPRank>());
    }

    [Fact]
    public void PvpStaysLockedUntilTheDepotIsPassed()
    {
        Start(false);
        Assert.True(Menu("Container/btn_pvp/lock").activeSelf);

        UICamera.Click(Menu("Container/btn_pvp"));
        UITip tip = TestGame.RunUntil(() => Shown<UITip>());
        Assert.Equal("通关Depot解锁", TestGame.Label(tip, "show/Label"));
        // Sixty more frames show that neither the name window nor the lobby opens after the tip.
        Headless.RunFrames(60);
        Assert.Null(Shown<UIChangeName>());
        Assert.Null(Shown<UIPVPRank>());
    }

    [Fact]
    public void ANewUserTakesTheServersNameAndRoleThenReachesTheLobby()
    {
        Start(true);
        Assert.False(Menu("Container/btn_pvp/lock").activeSelf);
        // Uid 0 makes the player a new user, so the button opens the name window instead of the
        // lobby.
        UserMgr.Instance.SetUID(0);

        UICamera.Click(Menu("Container/btn_pvp"));
        UIChangeName window = TestGame.RunUntil(() => Shown<UIChangeName>());
        UIInput input = window.transform.Find("iptName").GetComponent<UIInput>();
        // Polls until the input holds a proposed name starting with Player, then keeps it to
        // compare after confirming.
        TestGame.RunUntil(() => input.value.StartsWith("Player") ? input : null);
        string name = input.value;

        UICamera.Click(window.transform.Find("btnYes").gameObject);
        // RunUntil needs a non-null result, so the lambda returns a string once IsNewUser turns
        // false.
        TestGame.RunUntil(() => UserMgr.Instance.IsNewUser() ? null : "role");
        Assert.Equal(name, (string)UserMgr.Instance.GetNickName());
        Headless.RunFrames(30);
        Assert.Null(Shown<UIChangeName>());

        UICamera.Click(Menu("Container/btn_pvp"));
        UIPVPRank lobby = TestGame.RunUntil(() => Shown<UIPVPRank>());
        Assert.Equal(name, TestGame.Label(lobby, "Top/Sprite/player_name"));
        Assert.Equal("Bronze", TestGame.Label(lobby, "RightContain/lblScoreName"));
    }

    [Fact]
    public void TheRankingShowsTheServersList()
    {
        UIPVPRank lobby = Lobby();
        UICamera.Click(lobby.transform.Find("LeftContain/btnRank").gameObject);
        UIScoreRank rank = TestGame.RunUntil(() => Shown<UIScoreRank>());

        // Only active rows count; with scores 300 and 0 the rival is listed above the player.
        var rows = rank.grid.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        Assert.Equal(new[] { "Rival", "Me" }, rows.Select(r => TestGame.Label(r, "lblName")));
        Assert.Equal(new[] { "300", "0" }, rows.Select(r => TestGame.Label(r, "lblScore")));
        // The player is second, so the own row's rank sprite is icon_2.
        Assert.Equal("icon_2", rank.MyItem.transform.Find("sprRank").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void AMatchRequestBringsTheServersOpponentsToTheMatchingScreen()
    {
        UIPVPRank lobby = Lobby();
        UICamera.Click(lobby.transform.Find("CenterContain/btnBattle").gameObject);
        UIMatching matching = TestGame.RunUntil(() => Shown<UIMatching>());

        // The player first, with the server's nine fighters: the rival who waits on the other side.
        Transform grid = matching.transform.Find("Grid");
        Assert.Equal("Me", TestGame.Label(grid.GetChild(0), "lbl_name"));
        var join = PVPMatchingMgr.Instance.joinList;
        Assert.Equal(10, join.Count);
        // The player is the first entry of joinList; the rival must be in it on the other team.
        Assert.Contains(join, p => p.NickName == "Rival" && p.TeamType != join[0].TeamType);
    }

    [Fact]
    public void TheGradesRewardIsClaimedFromTheServer()
    {
        UIPVPRank lobby = Lobby();
        UICamera.Click(lobby.transform.Find("RightContain/btnAthReward").gameObject);
        UIHonorAward award = TestGame.RunUntil(() => Shown<UIHonorAward>());
        Assert.Equal("Bronze", TestGame.Label(award, "rank/rank"));
        Assert.Equal("300", TestGame.Label(award, "rank/next_exp"));

        // Bronze's reward, 1000 gold, comes once.
        float gold = (float)CurrencyMgr.Instance.Gold;
        UICamera.Click(award.transform.Find("btn_get").gameObject);
        TestGame.RunUntil(() => award.transform.Find("btn_had").gameObject.activeSelf ? award : null);
        Assert.False(award.transform.Find("btn_get").gameObject.activeSelf);
        // Gold is compared as float before and after the claim: exactly 1000 more.
        Assert.Equal(gold + 1000, (float)CurrencyMgr.Instance.Gold);
        // Asking the server again returns no goods, and two more frames leave gold unchanged.
        Assert.Empty(TestGame.Ask<CSGetScoreRewardRes>(CSCmdType.CS_GET_SCORE_REWARD_REQ, new CSGetScoreRewardReq()).goods_info_list);
        Headless.RunFrames(2);
        Assert.Equal(gold + 1000, (float)CurrencyMgr.Instance.Gold);
    }

    [Fact]
    public void TheHonourShopSellsForTheHonourAFightEarnedAndRefusesBeyondIt()
    {
        UIPVPRank lobby = Lobby();
        // A won fight with three kills is ended on the server directly; the score it returns is
        // the honour the shop must show.
        int score = TestGame.Ask<CSEndFightRes>(CSCmdType.CS_END_FIGHT_REQ, new CSEndFightReq { is_victory = true, kill_num = 3 }).score;
        UICamera.Click(lobby.transform.Find("RightContain/btnHonorShop").gameObject);
        UIHonorShop shop = TestGame.RunUntil(() => Shown<UIHonorShop>());
        Assert.Equal(score.ToString(), shop.myHonorNum.text);
        // The grid's items are found by the child names 1 to 3.
        Assert.Equal(new[] { "Gold*500", "Medkit*2", "Diamonds*100" }, new[] { "1", "2", "3" }.Select(id => TestGame.Label(shop, "scroll/grid/" + id + "/name")));

        // The medkits (100 honour) are sold; the diamonds (1000) are refused.
        int medkits = ItemMgr.Instance.GetItemNum(1001);
        UICamera.Click(shop.transform.Find("scroll/grid/2/btn_buy").gameObject);
        // Item 1001 is the medkit here; the wait ends once two more are held.
        TestGame.RunUntil(() => ItemMgr.Instance.GetItemNum(1001) == medkits + 2);
        Assert.Equal((score - 100).ToString(), shop.myHonorNum.text);
        float diamonds = (float)CurrencyMgr.Instance.Diamond;
        UICamera.Click(shop.transform.Find("scroll/grid/3/btn_buy").gameObject);
        UITip tip = TestGame.RunUntil(() => Shown<UITip>());
        // The refusal tip appears while honour and diamonds stay as they were.
        Assert.Equal("荣誉币不足", TestGame.Label(tip, "show/Label"));
        Assert.Equal((score - 100).ToString(), shop.myHonorNum.text);
        Assert.Equal(diamonds, (float)CurrencyMgr.Instance.Diamond);
    }
}
