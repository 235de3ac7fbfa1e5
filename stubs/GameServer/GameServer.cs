// Stand-in for the game's server, and for Google's OAuth token route (the sign-in stand-in, which
// takes the authorization code as the Google account's email). It listens on 127.0.0.1 and answers
// every route NetManager2 posts to with the JSON its parser reads, built from what was posted.
// Accounts, saves, ranking records, PvP results and purchases are kept in memory; user_ban comes
// from the ban list and versionCode from the version it is started with. A request whose
// actionCode is older than the account's last login is answered anotherDeviceOn = 1 (and a save
// from it is not kept). Settings: GAME_SERVER_PORT (5080), GAME_SERVER_VERSION (71),
// GAME_SERVER_NOTICE, GAME_SERVER_BANS (game ids, comma-separated).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
    public class Account
    {
        public string gameId, userName, googleId, email, savedData;
        public int actionCode;
        public double totalPlayTime;
        public JObject record;
    }

    public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    public readonly List<JObject> purchases = new List<JObject>();
    private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    private readonly HttpListener listener = new HttpListener();
    private readonly Random random = new Random();
    private readonly int versionCode;
    private readonly string notice;
    private readonly HashSet<string> bans;
    private int lastActionCode, lastGameId;

    public GameServer(int port, int versionCode, string notice, IEnumerable<string> bans)
    {
        this.versionCode = versionCode;
        this.notice = notice;
        this.bans = new HashSet<string>(bans);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080";
        var server = new GameServer(int.Parse(port), int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_VERSION") ?? "71"),
            Environment.GetEnvironmentVariable("GAME_SERVER_NOTICE") ?? "",
            (Environment.GetEnvironmentVariable("GAME_SERVER_BANS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
        server.Start();
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string reply;
            try
            {
                reply = JsonConvert.SerializeObject(Answer(context.Request.Url.Segments.Last(), HttpUtility.ParseQueryString(body)));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = e is KeyNotFoundException ? 404 : 500;
                reply = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            // A POST without Content-Length has already been answered 411 by the listener.
            try { context.Response.OutputStream.Write(bytes, 0, bytes.Length); }
            catch (ObjectDisposedException) { continue; }
            context.Response.Close();
        }
    }

    private Account Get(string gameId)
    {
        if (!accounts.TryGetValue(gameId, out var account))
            accounts[gameId] = account = new Account { gameId = gameId, record = new JObject { ["gameId"] = gameId } };
        return account;
    }

    private Account ByName(JToken userName) =>
        accounts.Values.FirstOrDefault(a => a.userName == (string)userName) ?? throw new KeyNotFoundException("No user " + userName);

    private int Ban(string gameId) => bans.Contains(gameId) ? 1 : 0;

    /// <summary>The records that hold the key, best first, each with its rank.</summary>
    private JArray Rank(string key, Func<IEnumerable<JObject>, IEnumerable<JObject>> order)
    {
        var rows = order(accounts.Values.Select(a => a.record).Where(r => r[key] != null)).Select(r => (JObject)r.DeepClone()).ToList();
        for (int i = 0; i < rows.Count; i++) rows[i]["rank"] = i + 1;
        return new JArray(rows);
    }

    private object Answer(string route, NameValueCollection form)
    {
        switch (route)
        {
            case "token":
                string token = Guid.NewGuid().ToString("N");
                // Tokens are never removed, so a token stays usable for as long as the server
                // runs. Google's access tokens stop working after expires_in.
                tokens[token] = form["code"];
                // Google's token endpoint checks the code against the client id, secret and
                // redirect URI, and rejects a bad or already used code. Here any code is accepted,
                // those fields are ignored, and each call hands out a new token.
                return new { access_token = token, token_type = "Bearer", expires_in = 3600 };
            case "Notice":
                return new { notice };
            case "GetVersion":
                return new { market = form["market"], versionCode };
            case "ServerLogin":
                var login = Get(form["game_id"]);
                login.actionCode = ++lastActionCode;
                return new { login.actionCode, user_ban = Ban(login.gameId) };
            case "SetUserName":
                var named = Get(form["game_id"]);
                named.userName = form["user_name"];
                named.record["userName"] = named.userName;
                return new { user_name = named.userName };
            case "GuestToGoogle":
                var guest = Get(form["guest_id"]);
                guest.googleId = form["google_id"];
                return new { game_id = guest.gameId };
            case "CreateUser":
                var created = Get("G" + ++lastGameId);
                if (form["create_mode"] == "google") created.googleId = form["create_id"];
                return new { game_id = created.gameId };
            case "CreateOrFindEmailId_Google":
                string email = tokens[form["access_token"]];
                var found = accounts.Values.FirstOrDefault(a => a.email == email) ?? Get("G" + ++lastGameId);
                found.email = email;
                return new { game_id = found.gameId, email };
        }

        JObject request = JObject.Parse(form["request_json"]);
        var me = Get((string)request["gameId"]);
        bool otherDevice = request["actionCode"] != null && (int)request["actionCode"] != me.actionCode;
        var reply = new JObject { ["user_ban"] = Ban(me.gameId), ["anotherDeviceOn"] = otherDevice ? 1 : 0, ["versionCode"] = versionCode };
        switch (route)
        {
            case "SaveGame2":
                if (!otherDevice)
                {
                    me.savedData = (string)request["savedData"];
                    me.totalPlayTime = (double)request["totalPlayTime"];
                }
                return reply;
            case "GmSaveGame":
                var user = ByName(request["userName"]);
                user.savedData = (string)request["savedData"];
                user.totalPlayTime = (double)request["totalPlayTime"];
                return reply;
            case "GmTestPlay":
                var target = ByName(request["targetUserName"]);
                me.savedData = target.savedData;
                me.totalPlayTime = target.totalPlayTime;
                return reply;
            case "PurchaseInfo":
                purchases.Add(request);
                return reply;
            case "BanInfo2":
                return reply;
            case "RankingPoint2":
            case "RankingBestUpdate2":
                me.record.Merge(request);
                return reply;
            case "Ranking2":
                me.record.Merge(request);
                reply["rankings"] = Rank("rankPoint", rows => rows.OrderByDescending(r => (int)r["rankPoint"]));
                return reply;
            case "RankingBest2":
                reply["rankings"] = Rank("bestStage", rows => rows.OrderByDescending(r => (int)r["bestStage"]).ThenBy(r => (long)r["bestStagePlayTime"]));
                return reply;
            case "PvpMatching":
                var others = accounts.Values.Where(a => a != me && a.record["bestStage"] != null).ToList();
                reply["enemy"] = others.Count == 0 ? null : others[random.Next(others.Count)].record;
                return reply;
            case "PvpResult":
                bool win = (int)request["isWin"] == 1;
                string counter = win ? "pvpWin" : "pvpLose";
                me.record[counter] = ((int?)me.record[counter] ?? 0) + 1;
                me.record["pvpPoint"] = Math.Max(0, ((int?)me.record["pvpPoint"] ?? 0) + (win ? 10 : -5));
                return reply;
            case "RankingPvp":
                reply["rankings"] = Rank("pvpPoint", rows => rows.OrderByDescending(r => (int)r["pvpPoint"]));
                return reply;
        }
        throw new KeyNotFoundException("No route " + route);
    }
}
