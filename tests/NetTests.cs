/*
 * Runs NetManager2's requests against an in-process GameServer on a free loopback port, then
 * checks both the callbacks and the state the server kept. xUnit builds a new instance for every
 * test, so each test gets its own server and starts logged in as A. Replies reach the callbacks
 * only while EngineLoop.Run runs frames, which the Call and Data helpers do. Static state such as
 * DataManager.ins, the ranking intervals and the env URLs outlives a test, so the constructor and
 * Player reset what later steps depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class NetTests : IDisposable
{
    readonly GameServer server;
    readonly string url;

    public NetTests()
    {
        int port = FreePort();
        server = new GameServer(port, 72, "Maintenance at 9", new[] { "BANNED" });
        server.Start();
        // The server routes on the URL's last segment, so any prefix works: this url plus
        // ServerLogin reaches the ServerLogin case, and the token URL below reaches the token
        // case.
        url = "http://127.0.0.1:" + port + "/projectb/";
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        Environment.SetEnvironmentVariable("GOOGLE_TOKEN_URL", "http://127.0.0.1:" + port + "/o/oauth2/token");
        // At interval 0 every ranking request goes to the server. The ranking and PvP tests raise
        // the intervals to 300 to reach the cached path.
        RankingManager.RANKING_INTERVAL = RankingManager.BEST_RANKING_INTERVAL = RankingManager.PVP_RANKING_INTERVAL = 0;
        Scene.BuildBattle();
        Player("A", 12, 0);
    }

    public void Dispose()
    {
        // Closing the listener makes GetContext throw in the server's thread, which then returns.
        server.Stop();
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free port. The listener is stopped at once, so nothing listens
        // on that port, which Fail uses to get a refused connection.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static PResult Call(Action<NetManager2, Action<PResult>> send)
    {
        PResult result = null;
        send(NetManager2.Get(), r => result = r);
        // Run checks the condition before each frame and returns false after 25 s of real time, so
        // a reply that never comes fails the test instead of hanging it.
        Assert.True(EngineLoop.Run(25f, () => result != null));
        return result;
    }

    static T Data<T>(Action<NetManager2, Action<PResult>> send)
    {
        PResult result = Call(send);
        Assert.True(result.isSuccess, result.msg);
        return (T)result.data;
    }

    static void Player(string gameId, int bestStage, int rebirths)
    {
        // bestStagePlayTime is 100 plus the stage: B at stage 25 gets 125 and A at stage 28 gets
        // 128, the value RankingBest2 uses to break ties.
        DataManager.ins = new DataManager { bestStage = bestStage, stage = bestStage, bestStagePlayTime = 100 + bestStage };
        DataManager.ins.watchedRebirthScenarios.AddRange(Enumerable.Range(1, rebirths));
        DataManager.gameId = gameId;
        DataManager.userName = gameId.ToLower();
        // The login gives this account the server's next actionCode. A later login from elsewhere
        // makes this client's requests come back with anotherDeviceOn = 1.
        Call((n, f) => n.Send_ServerLogin(gameId, f));
    }

    [Fact]
    public void AccountCallsReachTheServerAndReturnItsReplies()
    {
        // A fresh server has made no ids yet, so this is G1. The constructor's login of A does not
        // use the counter.
        string id = Data<ServerData_CreateUser>((n, f) => n.Send_Create_User("guest", "device-1", f)).game_id;
        var login = Data<ServerData_ServerLogin>((n, f) => n.Send_ServerLogin(id, f));
        Assert.Same(login, NetManager2.response_serverLogin);
        Assert.Equal(server.accounts[id].actionCode, login.actionCode);
        Assert.Equal("bob", Data<ServerData_SetUserName>((n, f) => n.Send_SetUserName(id, "bob", f)).user_name);
        Assert.Equal(id, Data<ServerData_GuestToGoogle>((n, f) => n.Send_GuestToGoogle(id, "google-7", f)).game_id);
        Assert.Equal("google-7", server.accounts[id].googleId);
        Assert.Equal(72, Data<ServerData_GetVersion>((n, f) => n.Send_GetVersion("market_google", f)).versionCode);
        Assert.Equal("Maintenance at 9", Data<ServerData_Notice>((n, f) => n.Send_Notice(f)).notice);
    }

    [Fact]
    public void GoogleSignInHandsTheTokenOnToFindTheAccount()
    {
        string Token() => Data<ServerData_GetAccessToken_Google>((n, f) => n.Send_GetAccessToken_Google("carol@example.com", "client", "secret", "urn:redirect", f)).access_token;
        string token = Token();
        var account = Data<ServerData_CreateOrFindEmailId>((n, f) => n.Send_CreateOrFindEmailId_Google(token, f));
        Assert.Equal("carol@example.com", account.email);
        token = Token();
        // The second token maps to the same email, so the server finds the account the first call
        // made instead of creating a new G id.
        Assert.Equal(account.game_id, Data<ServerData_CreateOrFindEmailId>((n, f) => n.Send_CreateOrFindEmailId_Google(token, f)).game_id);
    }

    [Fact]
    public void SavesAndPurchasesAreKeptByTheServer()
    {
        Call((n, f) => n.Send_SetUserName("A", "alice", f));
        // 0, because A's last login came from this client, so the server keeps the save.
        Assert.Equal(0, Data<Response_SaveGame2>((n, f) => n.Request_SaveGame2(12.5, "c2F2ZQ==", f)).anotherDeviceOn);
        Assert.Equal("c2F2ZQ==", server.accounts["A"].savedData);

        // From here on GM sends the requests. GmSaveGame and TestPlay find alice by user name, and
        // TestPlay copies her save onto GM.
        Player("GM", 1, 0);
        Assert.True(Call((n, f) => n.Request_GmSaveGame("alice", 30, "Z20=", f)).isSuccess);
        Assert.Equal("Z20=", server.accounts["A"].savedData);
        Assert.True(Call((n, f) => n.Request_TestPlay("alice", f)).isSuccess);
        Assert.Equal("Z20=", server.accounts["GM"].savedData);

        Assert.True(Call((n, f) => n.Request_PurchaseInfo("jewel_100", 1200, "order-1", f)).isSuccess);
        var purchase = Assert.Single(server.purchases);
        Assert.Equal(new[] { "GM", "jewel_100", "market_google" }, new[] { "gameId", "productId", "market" }.Select(k => (string)purchase[k]));
    }

    [Fact]
    public void BanInfoSetsTheBanAndVersionAndAnotherDevicesLoginIsNoticed()
    {
        Player("BANNED", 1, 0);
        Assert.Equal(1, NetManager2.userBan);
        // ServerLogin's reply has no versionCode, so the value is still 71. BanInfo2's reply then
        // brings the server's 72.
        Assert.Equal(71, NetManager2.versionCode);
        var ban = Data<Response_BanInfo>((n, f) => n.Request_BanInfo("BANNED", f));
        Assert.Same(ban, NetManager2.response_banInfo);
        Assert.Equal(72, NetManager2.versionCode);
        Assert.Equal(0, NetManager2.anotherDeviceOn);

        // A second login from outside bumps BANNED's actionCode on the server. Wait makes sure it
        // lands before the save is sent.
        new HttpClient().PostAsync(url + "ServerLogin", new FormUrlEncodedContent(new Dictionary<string, string> { ["game_id"] = "BANNED" })).Wait();
        // The save still carries the older actionCode, so the server answers anotherDeviceOn = 1
        // and drops the save, as the null check below confirms.
        Assert.Equal(1, Data<Response_SaveGame2>((n, f) => n.Request_SaveGame2(1, "b2xk", f)).anotherDeviceOn);
        Assert.Equal(1, NetManager2.anotherDeviceOn);
        Assert.Null(server.accounts["BANNED"].savedData);
    }

    [Fact]
    public void RankingsListTheKeptRecordsInOrderAndAreCachedUntilTheirInterval()
    {
        Player("B", 25, 1);
        Assert.Equal(0, Data<Response_RankingPoint2>((n, f) => n.Request_RankingPoint2(f)).user_ban);
        Call((n, f) => n.Request_RankingBestUpdate2(f));
        Player("A", 28, 0);
        Call((n, f) => n.Request_RankingBestUpdate2(f));

        // Ranking2 sorts by rankPoint, highest first. B's 55 puts B ahead even though A's best
        // stage is higher, and myRank is A's place as the sender.
        var ranking = Data<ServerData_Ranking>((n, f) => n.Request_Ranking2(true, f));
        Assert.Equal(new[] { "B", "A" }, ranking.rankings.Select(r => r.gameId));
        Assert.Equal(55, ranking.rankings[0].rankPoint);
        Assert.Equal("0;0;0;0;0", ranking.rankings[1].heros_star);
        Assert.Equal(2, RankingManager.ins.myRank);
        var best = Data<ServerData_RankingBest>((n, f) => n.Request_RankingBest2(f));
        // RankingBest2 sorts by bestStage, highest first, so A's 28 leads B's 25.
        Assert.Equal(new[] { "A", "B" }, best.rankings.Select(r => r.gameId));

        RankingManager.RANKING_INTERVAL = RankingManager.BEST_RANKING_INTERVAL = 300;
        PResult cached = null;
        // With interval 300 and false, the kept reply comes back at once, with no frame run.
        // Passing true goes to the server anyway and gives a new object.
        NetManager2.Get().Request_Ranking2(false, r => cached = r);
        Assert.Same(ranking, cached.data);
        NetManager2.Get().Request_RankingBest2(r => cached = r);
        Assert.Same(best, cached.data);
        Assert.NotSame(ranking, Data<ServerData_Ranking>((n, f) => n.Request_Ranking2(true, f)));

        RankingManager.RANKING_INTERVAL = 0;
        cached = null;
        // With interval 0 the request is sent again, so the callback does not run until frames
        // run.
        NetManager2.Get().Request_Ranking2(false, r => cached = r);
        Assert.Null(cached);
        Assert.True(EngineLoop.Run(5f, () => cached != null));
    }

    [Fact]
    public void PvpMatchesAnotherKeptPlayerAndKeepsTheResults()
    {
        Player("B", 25, 0);
        Call((n, f) => n.Request_RankingBestUpdate2(f));
        Player("A", 12, 0);
        // On this fresh server A has no bestStage, and matching leaves out the sender, so B is the
        // only candidate the random pick can return.
        var match = Data<Response_PvpMaching>((n, f) => n.Request_PvpMatching(f));
        Assert.Equal("B", match.enemy.gameId);
        Assert.Same(match, NetManager2.response_pvpMatching);

        Assert.True(Call((n, f) => n.Request_PvpResult(f)).isSuccess);
        Scene.Build<HeroUnit>("Enemy", h => h.unitSide = EUnitSide.Enemy);
        Call((n, f) => n.Request_PvpResult(f));
        Call((n, f) => n.Request_PvpResult_LoseForce(f));

        // Single, because only A's record holds pvpPoint; B never sent a PvP result.
        var pvp = Data<Response_RankingPvp>((n, f) => n.Request_RankingPvp(f)).rankings.Single();
        // The server adds 10 for a win and takes 5 for a loss, never going below 0. Win, lose,
        // lose gives 10, 5, 0, while losing first would end at 5. So the result sent before the
        // Enemy HeroUnit existed counted as a win, and the two after it as losses.
        Assert.Equal(new[] { 1, 2, 0 }, new[] { pvp.pvpWin, pvp.pvpLose, pvp.pvpPoint });
        RankingManager.PVP_RANKING_INTERVAL = 300;
        PResult cached = null;
        NetManager2.Get().Request_RankingPvp(r => cached = r);
        Assert.Same(NetManager2.response_rankingPvp, cached.data);
    }

    static (PResult result, float seconds, NetManager2 manager) Fail(string serverUrl)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
        PResult result = null;
        var manager = NetManager2.Get();
        float start = Time.realtimeSinceStartup;
        // By the time the callback runs, the manager already compares equal to null, so it is
        // destroyed before the failure is reported.
        manager.Send_Notice(r => { Assert.False(manager == null); result = r; });
        Assert.True(EngineLoop.Run(25f, () => result != null));
        Assert.Equal(PResultCode.SERVER_ERROR, result.code);
        return (result, Time.realtimeSinceStartup - start, manager);
    }

    [Fact]
    public void FailuresGiveServerErrorWithTheirMessageAndDestroyTheManager()
    {
        // Nothing listens on a fresh free port, so the connection is refused and responseCode is
        // 0.
        var refused = Fail("http://127.0.0.1:" + FreePort() + "/projectb/");
        Assert.StartsWith(DicMsg.ToMsg(20257) + " (0: ", refused.result.msg);
        Assert.True(refused.manager == null);

        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        Player("A", 1, 0);
        // No account is named nobody, so the server throws KeyNotFoundException and answers 404
        // with its message.
        Assert.StartsWith(DicMsg.ToMsg(20258) + " (404: ", Call((n, f) => n.Request_GmSaveGame("nobody", 1, "", f)).msg);

        // The OS completes the connection to this started listener, but no HTTP reply ever comes,
        // so the request can only time out.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        var timedOut = Fail("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/projectb/");
        silent.Stop();
        Assert.Equal(DicMsg.ToMsg(20256), timedOut.result.msg);
        // The client gives up after about 20 s. The 21 s bound allows for frame timing, and Run's
        // 25 s limit stays above both.
        Assert.InRange(timedOut.seconds, 20f, 21f);
        Assert.True(timedOut.manager == null);
    }

    [Fact]
    public void ListToStringJoinsWithSemicolons()
    {
        Assert.Equal("1;2;3", NetManager2.ListToString(new List<int> { 1, 2, 3 }));
        // An empty list gives an empty string.
        Assert.Equal("", NetManager2.ListToString(new List<int>()));
    }
}
