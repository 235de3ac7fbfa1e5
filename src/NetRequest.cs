/// <summary>
/// What a game request names its player by: the game id and the actionCode of the login, by which
/// the server tells a request from another device.
/// </summary>
public class Request_Login
{
    public string gameId;
    public int actionCode;

    protected void FillLogin()
    {
        gameId = DataManager.gameId;
        actionCode = NetManager2.response_serverLogin.actionCode;
    }
}

public class Request_SaveGame2 : Request_Login
{
    public double totalPlayTime;
    public string savedData;
}

public class Request_BanInfo2 : Request_Login
{
}

/// <summary>A GM's save into the account of the player named userName.</summary>
public class Request_GmSaveGame
{
    public string gameId;
    public string userName;
    public double totalPlayTime;
    public string savedData;

    public void FillData(string _userName, double _playTime, string _base64Data)
    {
        gameId = DataManager.gameId;
        userName = _userName;
        totalPlayTime = _playTime;
        savedData = _base64Data;
    }
}

/// <summary>A GM's request to play the save of the player named targetUserName.</summary>
public class Request_GmTestPlay
{
    public string gameId;
    public string targetUserName;
}

public class Request_PurchaseInfo
{
    public string gameId;
    public string productId;
    public int cost;
    public string orderInfo;
    public string market;
}

public class Request_PvpMatching : Request_Login
{
    public void FillAuto()
    {
        FillLogin();
    }
}

/// <summary>The result of the battle against the matched player: a win when no enemy is left to hit.</summary>
public class Request_PvpResult : Request_Login
{
    public string enemyGameId;
    public int isWin;

    public void FillAuto()
    {
        FillAutoLoseForce();
        isWin = UnitManager.ins.GetHitableUnits().Count == 0 ? 1 : 0;
    }

    public void FillAutoLoseForce()
    {
        FillLogin();
        enemyGameId = NetManager2.response_pvpMatching.enemy.gameId;
        isWin = 0;
    }
}

public class Request_RankingPvp : Request_Login
{
    public void AutoFill()
    {
        FillLogin();
    }
}

public class Request_RankingBest2
{
    public string gameId;
}

/// <summary>The player's best record and the heroes it was made with.</summary>
public class Request_RankingBestUpdate2 : Request_Login
{
    public string userName;
    public long bestStagePlayTime;
    public int bestStage;
    public int hero_1;
    public int hero_2;
    public int hero_3;
    public int hero_4;
    public int hero_5;
    public string heros_star;
    public string heros_rating;
    public int whoIs;
}

public class Request_RankingPoint2 : Request_RankingBestUpdate2
{
    public int rebirthCount;
    public int stage;
    public int rankPoint;
}
