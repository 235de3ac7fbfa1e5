/*
 * Sends the game's server calls as HTTP POSTs and keeps selected replies in static properties. Get
 * makes a new instance on its own GameObject on every call, and each request ends by destroying
 * that GameObject, so one instance serves one request. A Request_ or Send_ method builds a form,
 * either plain fields or one request_json field holding JsonUtility output, and starts
 * ServerInteractionRoutine. That routine waits for the reply, runs the matching parser and calls
 * the callback. Several parsers also refresh userBan, anotherDeviceOn and versionCode, and several
 * requests send the actionCode of the stored login reply.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Text;
using System.Collections.Generic;

public class NetManager2 : MonoBehaviour {

    /// <summary>
    /// Latest Ranking2 and RankingBest2 replies. They are static, so they outlive the short-lived
    /// instance and act as the cache that lets later calls skip the network.
    /// </summary>
    public static ServerData_Ranking lastest_ServerData_Ranking { get; private set; }
    public static ServerData_RankingBest lastest_ServerData_RankingBest { get; private set; }

    //서버 로그인 응답 [캐싱 필요]
    public static ServerData_ServerLogin response_serverLogin { get; private set; }

    //밴정보 [캐싱 필요]
    public static Response_BanInfo response_banInfo { get; private set; }

    //대전매칭정보 [캐싱 필요]
    public static Response_PvpMaching response_pvpMatching { get; private set; }

    /// <summary>
    /// Latest RankingPvp reply, set by Parser_RankingPvp; once non-null, Request_RankingPvp can
    /// answer from it without a request.
    /// </summary>
    public static Response_RankingPvp response_rankingPvp { get; private set; }

    //다른기기사용
    public static int anotherDeviceOn { get; private set; }            
                                                                    
    //유저밴                                                            
    public static int userBan { get; private set; }                   
                                                                    
    //버전코드                                                          
    public static int versionCode { get; private set; }

    /// <summary>
    /// Endpoint names such as "Notice" are appended directly, so a GAME_SERVER_URL value needs a
    /// trailing slash, as the fallback has; read once per instance.
    /// </summary>
    private string server_url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://hop0.gameserver.example/projectb/";

    /// <summary>
    /// Seconds of real time ServerInteractionRoutine waits for a reply. With its 0.5 s polling, the
    /// actual cutoff falls between 20 and about 20.5 s.
    /// </summary>
    private const float TIME_OUT = 20.0f;

    /// <summary>
    /// The returned instance is good for one request, since the routine or a cached answer destroys
    /// its GameObject afterwards.
    /// </summary>
    public static NetManager2 Get() {
        GameObject goNetManager2 = new GameObject("NetManager2");
        return goNetManager2.AddComponent<NetManager2>();
    }

    /// <summary>
    /// Joins the values with ';' and no trailing separator: [3, 7, 9] gives "3;7;9", and an empty
    /// list gives an empty string.
    /// </summary>
    public static string ListToString(List<int> _list) {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _list.Count; i++) {
            sb.Append(_list[i]);
            if(i < _list.Count - 1) {
                sb.Append(';');
            }
        }
        return sb.ToString();
    }

    public void Send_Test(Action<PResult> _onFinish) {
    }
    #region [ Server action - Notice ]

    /// <summary>
    /// 공지사항을 받는 함수.
    /// </summary>
    /// <param name="_onFinish">받기 성공 했을 경우 Data 부분이 ServerData_Notice 입니다.</param>
    public void Send_Notice(Action<PResult> _onFinish) {
        // Sends no form fields; Parser_Notice turns the reply into ServerData_Notice without
        // storing it.
        StartCoroutine(ServerInteractionRoutine(server_url + "Notice", null, _onFinish, Parser_Notice));
    }
    #endregion

    #region [ Server action - GameInfo ]

    /// <summary>
    /// The body comes from Request_GmSaveGame.FillData. There is no parser, so a 200 reply reaches
    /// the callback as success with null data.
    /// </summary>
    public void Request_GmSaveGame(string _userName, double _playTime, string _base64Data, Action<PResult> _onFinish) {
        Request_GmSaveGame requester = new Request_GmSaveGame();
        requester.FillData(_userName, _playTime, _base64Data);
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
        StartCoroutine(ServerInteractionRoutine(server_url + "GmSaveGame", wwwForm, _onFinish, null));
    }

    /// <summary>
    /// Same endpoint and parser as Request_PvpResult; only the filling differs, FillAutoLoseForce
    /// instead of FillAuto.
    /// </summary>
    public void Request_PvpResult_LoseForce(Action<PResult> _onFinish) {
        Request_PvpResult request = new Request_PvpResult();
        request.FillAutoLoseForce();

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(request));
        StartCoroutine(ServerInteractionRoutine(server_url + "PvpResult", wwwForm, _onFinish, Parser_PvpResult));
    }

    public void Request_PvpResult(Action<PResult> _onFinish) {
        Request_PvpResult request = new Request_PvpResult();
        request.FillAuto();

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(request));
        StartCoroutine(ServerInteractionRoutine(server_url + "PvpResult", wwwForm, _onFinish, Parser_PvpResult));
    }

    /// <summary>
    /// Parser_PvpMaching keeps the reply in response_pvpMatching and copies its three status fields
    /// into the static properties.
    /// </summary>
    public void Request_PvpMatching(Action<PResult> _onFinish) {
        Request_PvpMatching request = new Request_PvpMatching();
        request.FillAuto();

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(request));
        StartCoroutine(ServerInteractionRoutine(server_url + "PvpMatching", wwwForm, _onFinish, Parser_PvpMaching));
    }

    /// <summary>
    /// Sends the target user name with this device's gameId; with no parser, success carries null
    /// data.
    /// </summary>
    public void Request_TestPlay(string _targetUser, Action<PResult> _onFinish) {
        Request_GmTestPlay request = new Request_GmTestPlay();
        request.targetUserName = _targetUser;
        request.gameId = DataManager.gameId;
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(request));
        StartCoroutine(ServerInteractionRoutine(server_url + "GmTestPlay", wwwForm, _onFinish, null));
    }

    /// <summary>
    /// Takes actionCode from the last login reply, so a Send_ServerLogin reply must have been
    /// parsed before this is called.
    /// </summary>
    public void Request_SaveGame2(double _playTime, string _base64Data, Action<PResult> _onFinish) {
        Request_SaveGame2 request = new Request_SaveGame2();
        request.gameId = DataManager.gameId;
        request.totalPlayTime = _playTime;
        request.savedData = _base64Data;
        request.actionCode = response_serverLogin.actionCode;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(request));
        StartCoroutine(ServerInteractionRoutine(server_url + "SaveGame2", wwwForm, _onFinish, Parser_SaveGame));
    }

    /// <summary>
    /// Parser_BanInfo keeps the full reply in response_banInfo as well as copying its status fields
    /// into userBan, anotherDeviceOn and versionCode.
    /// </summary>
    public void Request_BanInfo(string _gameId, Action<PResult> _onFinish) {
        Request_BanInfo2 requester = new Request_BanInfo2();
        requester.gameId = _gameId;
        requester.actionCode = response_serverLogin.actionCode;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
        StartCoroutine(ServerInteractionRoutine(server_url + "BanInfo2", wwwForm, _onFinish, Parser_BanInfo));
    }

    /// <summary>
    /// The market field is the fixed string "market_google"; no parser, so success carries null
    /// data.
    /// </summary>
    public void Request_PurchaseInfo(string _productId, int _cost, string _orderInfo, Action<PResult> _onFinish) {
        Request_PurchaseInfo requester = new Request_PurchaseInfo();
        requester.gameId = DataManager.gameId;
        requester.productId = _productId;
        requester.cost = _cost;
        requester.orderInfo = _orderInfo;
        requester.market = "market_google";

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
        StartCoroutine(ServerInteractionRoutine(server_url + "PurchaseInfo", wwwForm, _onFinish, null));
    }

    /// <summary>
    /// Body built by Make_Request_RankingBestUpdate; the parser only refreshes the status fields
    /// and passes the reply on.
    /// </summary>
    public void Request_RankingBestUpdate2(Action<PResult> _onFinish) {
        Request_RankingBestUpdate2 requester = Make_Request_RankingBestUpdate();

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
        StartCoroutine(ServerInteractionRoutine(server_url + "RankingBestUpdate2", wwwForm, _onFinish, Parser_RankinkBestUpdate2));
    }

    /// <summary>
    /// Body built by Make_Request_RankingPoint, the same one Request_Ranking2 sends to a different
    /// endpoint.
    /// </summary>
    public void Request_RankingPoint2(Action<PResult> _onFinish) {
        Request_RankingPoint2 requester = Make_Request_RankingPoint();
        
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
        StartCoroutine(ServerInteractionRoutine(server_url + "RankingPoint2", wwwForm, _onFinish, Parser_RankingPoint2));
    }

    /// <summary>
    /// Overwrites the shared static status fields. Every parser that calls this replaces all three,
    /// so the most recently parsed reply wins.
    /// </summary>
    private void SetBanInfo(int _userBan, int _anotherDeviceOn, int _versionCode) {
        userBan = _userBan;
        anotherDeviceOn = _anotherDeviceOn;
        versionCode = _versionCode;
    }

    /// <summary>
    /// Builds the ranking body from DataManager, RebirthScenarioManager and RankingManager state.
    /// equipHero1 must hold at least five entries for the hero_1 to hero_5 reads. The loop then
    /// joins the star and rating of every entry, so stars 3, 5, 2, 4, 1 give "3;5;2;4;1".
    /// </summary>
    private Request_RankingPoint2 Make_Request_RankingPoint() {
        Request_RankingPoint2 requester = new Request_RankingPoint2();
        requester.gameId = DataManager.gameId;
        requester.userName = DataManager.userName;
        // The cast to long drops any fraction, so 12.9 becomes 12.
        requester.bestStagePlayTime = (long)DataManager.ins.bestStagePlayTime;
        requester.bestStage = DataManager.ins.bestStage;
        requester.rebirthCount = RebirthScenarioManager.ins.GetScenarioWatchedCountForRanking();
        requester.stage = DataManager.ins.stage;
        requester.rankPoint = RankingManager.ins.GetRankPoint();

        requester.hero_1 = DataManager.ins.equipHero1[0];
        requester.hero_2 = DataManager.ins.equipHero1[1];
        requester.hero_3 = DataManager.ins.equipHero1[2];
        requester.hero_4 = DataManager.ins.equipHero1[3];
        requester.hero_5 = DataManager.ins.equipHero1[4];
        requester.heros_star = string.Empty;
        requester.heros_rating = string.Empty;

        for (int i = 0; i < DataManager.ins.equipHero1.Length; i++) {
            requester.heros_star += DataManager.ins.GetHeroStar(DataManager.ins.equipHero1[i]).ToString();
            requester.heros_rating += DataManager.ins.GetUnitRating(DataManager.ins.equipHero1[i]).ToString();
            // The separator goes only between entries, never after the last.
            if (i + 1 < DataManager.ins.equipHero1.Length) {
                requester.heros_star += ";";
                requester.heros_rating += ";";
            }
        }

        requester.actionCode = response_serverLogin.actionCode;
        requester.whoIs = 0;

        return requester;
    }

    /// <summary>
    /// Same fields and hero strings as Make_Request_RankingPoint, without rebirthCount, stage and
    /// rankPoint.
    /// </summary>
    private Request_RankingBestUpdate2 Make_Request_RankingBestUpdate() {
        Request_RankingBestUpdate2 requester = new Request_RankingBestUpdate2();
        requester.gameId = DataManager.gameId;
        requester.userName = DataManager.userName;
        requester.bestStagePlayTime = (long)DataManager.ins.bestStagePlayTime;
        requester.bestStage = DataManager.ins.bestStage;
        requester.hero_1 = DataManager.ins.equipHero1[0];
        requester.hero_2 = DataManager.ins.equipHero1[1];
        requester.hero_3 = DataManager.ins.equipHero1[2];
        requester.hero_4 = DataManager.ins.equipHero1[3];
        requester.hero_5 = DataManager.ins.equipHero1[4];
        requester.heros_star = string.Empty;
        requester.heros_rating = string.Empty;

        for (int i = 0; i < DataManager.ins.equipHero1.Length; i++) {
            requester.heros_star += DataManager.ins.GetHeroStar(DataManager.ins.equipHero1[i]).ToString();
            requester.heros_rating += DataManager.ins.GetUnitRating(DataManager.ins.equipHero1[i]).ToString();
            if (i + 1 < DataManager.ins.equipHero1.Length) {
                requester.heros_star += ";";
                requester.heros_rating += ";";
            }
        }

        requester.actionCode = response_serverLogin.actionCode;
        requester.whoIs = 0;

        return requester;
    }

    /// <summary>
    /// The best-ranking list request carries only gameId.
    /// </summary>
    private Request_RankingBest2 Make_Request_RankingBest() {
        Request_RankingBest2 requester = new Request_RankingBest2();
        requester.gameId = DataManager.gameId;

        return requester;
    }

    /// <summary>
    /// Fetches only when nothing is cached or RankingManager.CanPvpRankingUpdate allows it.
    /// Otherwise the cached reply is handed to _onFinish synchronously, before this method returns,
    /// and the GameObject is destroyed as the routine would have done.
    /// </summary>
    public void Request_RankingPvp(Action<PResult> _onFinish) {
        if(response_rankingPvp == null || RankingManager.CanPvpRankingUpdate()) {
            Request_RankingPvp requester = new Request_RankingPvp();
            requester.AutoFill();
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
            StartCoroutine(ServerInteractionRoutine(server_url + "RankingPvp", wwwForm, _onFinish, Parser_RankingPvp));
        } else {
            PResult result = new PResult();
            result.SetSuccess(response_rankingPvp);
            _onFinish(result);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 베스트 랭킹 요청하기.
    /// </summary>
    /// <param name="_onFinish"></param>
    public void Request_RankingBest2(Action<PResult> _onFinish) {
        // The cache test mirrors Request_RankingPvp; after a successful fetch, Parser_RankingBest
        // records the update time through RankingManager.
        if (lastest_ServerData_RankingBest == null || RankingManager.CanBestRankingUpdate()) {
            Request_RankingBest2 requester = Make_Request_RankingBest();

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
            StartCoroutine(ServerInteractionRoutine(server_url + "RankingBest2", wwwForm, _onFinish, Parser_RankingBest));
        } else {
            PResult result = new PResult();
            result.SetSuccess(lastest_ServerData_RankingBest);
            _onFinish(result);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 포인트랭킹 요청.
    /// </summary>
    /// <param name="_onFinish"></param>
    public void Request_Ranking2(bool _force, Action<PResult> _onFinish) {
        // _force skips the cache check. The body equals RankingPoint2's but goes to Ranking2,
        // whose parser stores the list and refreshes the status fields.
        if (_force || lastest_ServerData_Ranking == null || RankingManager.CanRankingUpdate()) {
            Request_RankingPoint2 requester = Make_Request_RankingPoint();
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("request_json", JsonUtility.ToJson(requester));
            StartCoroutine(ServerInteractionRoutine(server_url + "Ranking2", wwwForm, _onFinish, Parser_Ranking2));
        } else {
            PResult result = new PResult();
            result.SetSuccess(lastest_ServerData_Ranking);
            _onFinish(result);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The reply is stored first, then passed to RankingManager.CatchMyRank and timestamped. If
    /// FromJson throws, neither cache nor timestamp changes, and the routine reports the failure.
    /// </summary>
    private object Parser_Ranking2(string _serverData) {
        lastest_ServerData_Ranking = JsonUtility.FromJson<ServerData_Ranking>(_serverData);
        RankingManager.ins.CatchMyRank(lastest_ServerData_Ranking);
        RankingManager.SetLastRankingUpdateTime();
        SetBanInfo(lastest_ServerData_Ranking.user_ban, lastest_ServerData_Ranking.anotherDeviceOn, lastest_ServerData_Ranking.versionCode);

        return lastest_ServerData_Ranking;
    }

    #endregion

    #region [ Server action - Common ]

    /// <summary>
    /// Posts game_id as a plain field; Parser_ServerLogin stores the reply whose actionCode later
    /// requests send.
    /// </summary>
    public void Send_ServerLogin(string _gameId, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("game_id", _gameId);
        StartCoroutine(ServerInteractionRoutine(server_url + "ServerLogin", wwwForm, _onFinish, Parser_ServerLogin));
    }

    /// <summary>
    /// Plain-field request; the reply is deserialized into ServerData_SetUserName and not stored.
    /// </summary>
    public void Send_SetUserName(string _gameId, string _userName, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("game_id", _gameId);
        wwwForm.AddField("user_name", _userName);
        StartCoroutine(ServerInteractionRoutine(server_url + "SetUserName", wwwForm, _onFinish, Parser_SetUserName));
    }

    /// <summary>
    /// Links a guest id to a Google id; the reply is returned as ServerData_GuestToGoogle without
    /// side effects.
    /// </summary>
    public void Send_GuestToGoogle(string _guestId, string _googleId, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("guest_id", _guestId);
        wwwForm.AddField("google_id", _googleId);
        StartCoroutine(ServerInteractionRoutine(server_url + "GuestToGoogle", wwwForm, _onFinish, Parser_GuestToGoogle));
    }

    /// <summary>
    /// The market string is sent as given; the reply is parsed into ServerData_GetVersion without
    /// touching the static state.
    /// </summary>
    public void Send_GetVersion(string _market, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("market", _market);
        StartCoroutine(ServerInteractionRoutine(server_url + "GetVersion", wwwForm, _onFinish, Parser_GetVersion));
    }

    /// <summary>
    /// Posts a standard OAuth 2.0 authorization-code exchange: the code, client id, client secret
    /// and redirect URI, plus grant_type authorization_code.
    /// </summary>
    public void Send_GetAccessToken_Google(string _authCode, string _clientID, string _clientSecret, string _redirect_uri, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("code", _authCode);
        wwwForm.AddField("client_id", _clientID);
        wwwForm.AddField("client_secret", _clientSecret);
        wwwForm.AddField("redirect_uri", _redirect_uri);
        wwwForm.AddField("grant_type", "authorization_code");
        // This one call goes to Google's OAuth token endpoint rather than the game server; its
        // parser hands on the token that Send_CreateOrFindEmailId_Google takes.
        StartCoroutine(ServerInteractionRoutine(Environment.GetEnvironmentVariable("GOOGLE_TOKEN_URL") ?? "https://accounts.google.com/o/oauth2/token", wwwForm, _onFinish, Parser_GetAccessToken_Google));

    }

    /// <summary>
    /// Plain-field request; Parser_CreateUser returns ServerData_CreateUser without storing it.
    /// </summary>
    public void Send_Create_User(string _createMode, string _createID, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("create_mode", _createMode);
        wwwForm.AddField("create_id", _createID);
        StartCoroutine(ServerInteractionRoutine(server_url + "CreateUser", wwwForm, _onFinish, Parser_CreateUser));
    }

    /// <summary>
    /// Posts an access token, such as the one from the Google exchange, to the game server.
    /// </summary>
    public void Send_CreateOrFindEmailId_Google(string _accessToken, Action<PResult> _onFinish) {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("access_token", _accessToken);
        StartCoroutine(ServerInteractionRoutine(server_url + "CreateOrFindEmailId_Google", wwwForm, _onFinish, Parser_CreateOrFindEmailId_Google));
    }

#region [ Server paser ]
    /// <summary>
    /// The parser signature every ServerInteractionRoutine call uses: it receives the raw reply
    /// text and returns the object placed in PResult. A null parser gives a null success payload.
    /// </summary>
    private delegate object Parsing_Delegate(string _serverData);
    /// <summary>
    /// Parsers like this one only deserialize; JsonUtility leaves fields missing from the reply at
    /// their defaults.
    /// </summary>
    private object Parser_GetVersion(string _serverData) {
        return JsonUtility.FromJson<ServerData_GetVersion>(_serverData);
    }

    /// <summary>
    /// Stores the login reply for later actionCode reads. Only user_ban comes from the reply here:
    /// anotherDeviceOn is set to 0 and versionCode to the literal 71.
    /// </summary>
    private object Parser_ServerLogin(string _serverData) {
        ServerData_ServerLogin data = JsonUtility.FromJson<ServerData_ServerLogin>(_serverData);
        response_serverLogin = data;
        SetBanInfo(data.user_ban, 0, 71);
        return data;
    }

    private object Parser_PvpMaching(string _serverData) {
        Response_PvpMaching data = JsonUtility.FromJson<Response_PvpMaching>(_serverData);
        response_pvpMatching = data;
        SetBanInfo(data.user_ban, data.anotherDeviceOn, data.versionCode);
        return data;
    }

    /// <summary>
    /// Ignores the body and returns null, so both PvpResult requests report success with null data
    /// on any 200 reply.
    /// </summary>
    private object Parser_PvpResult(string _serverData) {
        return null;
    }

    /// <summary>
    /// Returns the reply after copying its three status fields into the static properties.
    /// </summary>
    private object Parser_SaveGame(string _serverData) {
        Response_SaveGame2 data = JsonUtility.FromJson<Response_SaveGame2>(_serverData);
        SetBanInfo(data.user_ban, data.anotherDeviceOn, data.versionCode);
        return data;
    }

    private object Parser_RankingPoint2(string _serverData) {
        Response_RankingPoint2 data = JsonUtility.FromJson<Response_RankingPoint2>(_serverData);
        SetBanInfo(data.user_ban, data.anotherDeviceOn, data.versionCode);
        return data;
    }

    private object Parser_RankinkBestUpdate2(string _serverData) {
        Response_RankingBestUpdate2 data = JsonUtility.FromJson<Response_RankingBestUpdate2>(_serverData);
        SetBanInfo(data.user_ban, data.anotherDeviceOn, data.versionCode);
        return data;
    }

    private object Parser_SetUserName(string _serverData) {
        return JsonUtility.FromJson<ServerData_SetUserName>(_serverData);
    }

    private object Parser_GuestToGoogle(string _serverData) {
        return JsonUtility.FromJson<ServerData_GuestToGoogle>(_serverData);
    }

    private object Parser_GetAccessToken_Google(string _serverData) {
        return JsonUtility.FromJson<ServerData_GetAccessToken_Google>(_serverData);
    }

    private object Parser_BanInfo(string _serverData) {
        Response_BanInfo data = JsonUtility.FromJson<Response_BanInfo>(_serverData);
        response_banInfo = data;
        SetBanInfo(data.user_ban, data.anotherDeviceOn, data.versionCode);
        return data;
    }

    /// <summary>
    /// Stores the reply before recording the time, so an unparsable reply leaves both cache and
    /// timestamp unchanged; the status fields are not refreshed here.
    /// </summary>
    private object Parser_RankingPvp(string _serverData) {
        response_rankingPvp = JsonUtility.FromJson<Response_RankingPvp>(_serverData);
        RankingManager.SetLastPvpRankingUpdateTime();
        return response_rankingPvp;
    }

    /// <summary>
    /// Same pattern as Parser_RankingPvp, with the best-ranking cache and timestamp.
    /// </summary>
    private object Parser_RankingBest(string _serverData) {
        lastest_ServerData_RankingBest = JsonUtility.FromJson<ServerData_RankingBest>(_serverData);
        RankingManager.SetLastBestRankingUpdateTime();
        return lastest_ServerData_RankingBest;
    }

    private object Parser_Notice(string _serverData) {
        return JsonUtility.FromJson<ServerData_Notice>(_serverData);
    }

    private object Parser_CreateUser(string _serverData) {
        return JsonUtility.FromJson<ServerData_CreateUser>(_serverData);
    }

    private ServerData_CreateOrFindEmailId Parser_CreateOrFindEmailId_Google(string _serverData) {
        return JsonUtility.FromJson<ServerData_CreateOrFindEmailId>(_serverData);
    }

#endregion

#endregion

    /// <summary>
    /// Drives one request: starts the POST, then polls every 0.5 s of real time. A finished request
    /// whose responseCode is not 200 fails with NetCode's message. A 200 reply goes through
    /// _parser, and a throw there also becomes a failure. If TIME_OUT passes first, the result
    /// fails with a DicMsg message. The callback, if any, gets the result, and then the request is
    /// disposed and the GameObject destroyed.
    /// </summary>
    private IEnumerator ServerInteractionRoutine(string url, WWWForm _form, Action<PResult> _onFinish, Parsing_Delegate _parser) {
        UnityWebRequest request = UnityWebRequest.Post(url, _form);
        request.SendWebRequest();

        PResult result = new PResult();

        // Real time, so Time.timeScale changes neither the deadline nor the WaitForSecondsRealtime
        // wait below.
        float endTime = Time.realtimeSinceStartup + TIME_OUT;

        while (true) {
            // isDone is checked before the deadline, so a reply that is complete by the last poll
            // still counts.
            if (request.isDone) {
                if (request.responseCode != ServerCode.SUCCESS) {
                    result.SetFail(PResultCode.SERVER_ERROR, NetCode.ToMsg(request.responseCode, request.error));
                } else {
                    if(_parser != null) {
                        try {
                            result.SetSuccess(_parser(request.downloadHandler.text));
                        } catch (Exception e) {
                            // A 200 reply that cannot be parsed is a failure, not an aborted routine.
                            result.SetFail(PResultCode.SERVER_ERROR, NetCode.ToMsg(request.responseCode, e.Message));
                        }
                    } else {
                        result.SetSuccess(null);
                    }
                    
                }
                break;
            }

            if (endTime < Time.realtimeSinceStartup) {
                result.SetFail(PResultCode.SERVER_ERROR, DicMsg.ToMsg(20256));
                break;
            }

            // The polling interval is also how finely the timeout is checked.
            yield return new WaitForSecondsRealtime(0.5f);
        }

        if (_onFinish != null) {
            _onFinish(result);
        }

        // Reached on every way out of the loop, whether success, failure or timeout, so each
        // instance releases its request and GameObject.
        request.Dispose();
        Destroy(gameObject);
    }
}
