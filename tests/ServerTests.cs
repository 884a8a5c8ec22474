extern alias server;
using System;
using System.Collections.Generic;
using BestHTTP;
using BestHTTP.JSON;
using Net;
using rallario;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's network jobs through HttpHelper against the stand-in server, started in-process on
/// a free port that HttpConfig.URL points at. Answers arrive on the engine's main loop.
/// </summary>
public class ServerTests : IDisposable
{
    readonly string root = TestGame.TempFolder("server");
    readonly server::GameServer.Server gameServer;
    // The game's storage singletons outlive Headless.Init: the uid a test sets is given back.
    readonly StorageModel uid = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_UID);
    readonly string uidBefore;

    public ServerTests()
    {
        TestGame.Init(root);
        gameServer = TestGame.StartServer();
        // The SDK reads the launch arguments the Android activity hands the game.
        new SdkSys();
        new UIBlocking();
        uidBefore = uid.SaveValue;
    }

    public void Dispose()
    {
        gameServer.Stop();
        uid.SaveValue = uidBefore;
        TestGame.Remove(root);
    }

    [Fact]
    public void ARoleMadeOnTheServerRanksByTheWaveScoreItUploads()
    {
        var role = TestGame.Ask<CSCreateRoleRes>(CSCmdType.CS_CREATE_ROLE_REQ, new CSCreateRoleReq { Name = "Ann" });
        Assert.Equal("Ann", role.RoleData.Name);
        UserMgr.Instance.SetUID(role.RoleData.Uid);
        Assert.False(UserMgr.Instance.IsNewUser());

        TestGame.Ask<CSUploadScoreRes>(CSCmdType.CS_UPLOAD_SCORE_REQ,
            new CSUploadScoreReq { rank_type = (int)RankType.RT_WAVE, score = 500, wave_num = 7 });
        var rank = TestGame.Ask<CSQueryRankRes>(CSCmdType.CS_QUERY_RANK_REQ,
            new CSQueryRankReq { rank_type = (int)RankType.RT_ENDLESS, start = 1, end = 5 });

        Assert.Equal((int)RankType.RT_ENDLESS, rank.rank_type);
        Assert.Equal(new[] { "Ann" }, rank.query_rank_list.ConvertAll(r => r.name));
        Assert.Equal(1, rank.my_rank.rank);
        Assert.Equal(500, rank.my_rank.score);
        Assert.Equal(7, rank.my_rank.wave_num);
    }

    [Fact]
    public void TheGiftCodeServerRefusesACode()
    {
        string reply = null;
        HttpHelper.HH.SendGetMsg("?key=" + Uri.EscapeDataString("{\"cdkey\":\"GIFT1\"}"),
            (request, response) => reply = response.DataAsText, false, HttpConfig.CdKey_Get_URL);
        TestGame.RunUntil(() => reply != null);

        var answer = (Dictionary<string, object>)Json.Decode(reply);
        Assert.NotEqual("0", answer["errno"].ToString());
        Assert.False(string.IsNullOrEmpty(answer["errmsg"].ToString()));
    }
}
