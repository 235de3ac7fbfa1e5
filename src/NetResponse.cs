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

public class Response_PvpMaching : Response_UserState
{
    public ServerData_RankingUser enemy;
}

/// <summary>One player in a ranking, with the record it is ranked by.</summary>
public class ServerData_RankingUser
{
    public int rank;
    public string gameId;
    public string userName;
    public int bestStage;
    public long bestStagePlayTime;
    public int stage;
    public int rebirthCount;
    public int rankPoint;
    public int hero_1;
    public int hero_2;
    public int hero_3;
    public int hero_4;
    public int hero_5;
    public string heros_star;
    public string heros_rating;
    public int pvpPoint;
    public int pvpWin;
    public int pvpLose;
}

public class ServerData_Ranking : Response_UserState
{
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
