/*
 * Shapes of the server's replies, each as public fields. Response_UserState carries the ban,
 * another-device and version state that the game replies deriving from it share.
 * ServerData_RankingUser extends Request_RankingPoint2, so a ranking entry holds the same record,
 * heroes, stars and ratings a player posts, plus its rank and PvP results.
 */
using System.Collections.Generic;

public class ServerData_ServerLogin
{
    public int actionCode;
    public int user_ban;
}

/// <summary>What a game reply says of the account: banned, used on another device, and the current version.</summary>
public class Response_UserState
{
    public int user_ban;
    public int anotherDeviceOn;
    public int versionCode;
}

public class Response_BanInfo : Response_UserState
{
}

public class Response_SaveGame2 : Response_UserState
{
}

public class Response_RankingPoint2 : Response_UserState
{
}

public class Response_RankingBestUpdate2 : Response_UserState
{
}

/// <summary>
/// A ServerData_RankingUser, so the matched player arrives with its gameId, heroes, stars and
/// ratings as it posted them.
/// </summary>
public class Response_PvpMaching : Response_UserState
{
    public ServerData_RankingUser enemy;
}

/// <summary>One player in a ranking: the record it posted, its rank and its PvP results.</summary>
public class ServerData_RankingUser : Request_RankingPoint2
{
    public int rank;
    public int pvpPoint;
    public int pvpWin;
    public int pvpLose;
}

public class ServerData_Ranking : Response_UserState
{
    /// <summary>
    /// CatchMyRank searches this list for the player's gameId; when no entry matches, myRank is set
    /// to 0.
    /// </summary>
    public List<ServerData_RankingUser> rankings;
}

public class ServerData_RankingBest
{
    public List<ServerData_RankingUser> rankings;
}

public class Response_RankingPvp
{
    public List<ServerData_RankingUser> rankings;
}

public class ServerData_Notice
{
    public string notice;
}

public class ServerData_GetVersion
{
    public string market;
    public int versionCode;
}

public class ServerData_SetUserName
{
    public string user_name;
}

public class ServerData_GuestToGoogle
{
    public string game_id;
}

public class ServerData_CreateUser
{
    public string game_id;
}

public class ServerData_GetAccessToken_Google
{
    public string access_token;
}

public class ServerData_CreateOrFindEmailId
{
    public string game_id;
    public string email;
}
