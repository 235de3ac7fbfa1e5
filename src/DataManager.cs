using System.Collections.Generic;

/// <summary>
/// The player's state as a save holds it: account, jewels, stages, equipped heroes, the stars and
/// ratings of the heroes held, and the boss and rebirth stories watched.
/// </summary>
public class DataManager
{
    public static DataManager ins = new DataManager();

    public static string gameId;
    public static string userName;

    public double jewel;
    public double bestStagePlayTime;
    public int bestStage;
    public int stage;
    public int[] equipHero1 = new int[5];
    public Dictionary<int, int> heroStars = new Dictionary<int, int>();
    public Dictionary<int, int> heroRatings = new Dictionary<int, int>();
    public List<int> watchedBossScenarios = new List<int>();
    public List<int> watchedRebirthScenarios = new List<int>();

    public void MinusJewel(int _value)
    {
        jewel -= _value;
    }

    /// <summary>0 for a hero the player does not hold.</summary>
    public int GetHeroStar(int _heroId)
    {
        return heroStars.GetValueOrDefault(_heroId);
    }

    /// <summary>0 for a hero the player does not hold.</summary>
    public int GetUnitRating(int _heroId)
    {
        return heroRatings.GetValueOrDefault(_heroId);
    }
}
