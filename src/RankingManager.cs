using UnityEngine;

/// <summary>
/// The player's rank point and rank, and when each ranking may be asked of the server again: each
/// is served from NetManager2's cache until its interval of real time has passed.
/// </summary>
public class RankingManager
{
    public static RankingManager ins = new RankingManager();

    public static float RANKING_INTERVAL = 300f;
    public static float BEST_RANKING_INTERVAL = 300f;
    public static float PVP_RANKING_INTERVAL = 300f;

    private static float lastRankingUpdateTime = float.NegativeInfinity;
    private static float lastBestRankingUpdateTime = float.NegativeInfinity;
    private static float lastPvpRankingUpdateTime = float.NegativeInfinity;

    /// <summary>0 while the player is not in the last point ranking.</summary>
    public int myRank;

    /// <summary>The stages cleared in all lives: the best stage, plus the full stage count for each rebirth.</summary>
    public int GetRankPoint()
    {
        return DataManager.ins.bestStage + RebirthScenarioManager.ins.GetScenarioWatchedCountForRanking() * DicStage.MAX_STAGE;
    }

    public void CatchMyRank(ServerData_Ranking _ranking)
    {
        var mine = _ranking.rankings.Find(r => r.gameId == DataManager.gameId);
        myRank = mine == null ? 0 : mine.rank;
    }

    public static bool CanRankingUpdate()
    {
        return Time.realtimeSinceStartup >= lastRankingUpdateTime + RANKING_INTERVAL;
    }

    public static bool CanBestRankingUpdate()
    {
        return Time.realtimeSinceStartup >= lastBestRankingUpdateTime + BEST_RANKING_INTERVAL;
    }

    public static bool CanPvpRankingUpdate()
    {
        return Time.realtimeSinceStartup >= lastPvpRankingUpdateTime + PVP_RANKING_INTERVAL;
    }

    public static void SetLastRankingUpdateTime()
    {
        lastRankingUpdateTime = Time.realtimeSinceStartup;
    }

    public static void SetLastBestRankingUpdateTime()
    {
        lastBestRankingUpdateTime = Time.realtimeSinceStartup;
    }

    public static void SetLastPvpRankingUpdateTime()
    {
        lastPvpRankingUpdateTime = Time.realtimeSinceStartup;
    }
}
