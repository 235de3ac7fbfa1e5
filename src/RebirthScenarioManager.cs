using System.Linq;

/// <summary>
/// The rebirth stories the player has watched, by index.
/// </summary>
public class RebirthScenarioManager
{
    public static RebirthScenarioManager ins = new RebirthScenarioManager();

    /// <summary>0 when none is watched.</summary>
    public int GetLastWatchedScenario()
    {
        return DataManager.ins.watchedRebirthScenarios.DefaultIfEmpty(0).Max();
    }

    /// <summary>The stage of the story after _last, or 0 when there is none.</summary>
    public int GetNextScenarioStage(int _last)
    {
        DicRebirthScenarioData next;
        return DicRebirthScenario.dicData.TryGetValue(_last + 1, out next) ? next.stage : 0;
    }

    public bool IsWatched(int _index)
    {
        return DataManager.ins.watchedRebirthScenarios.Contains(_index);
    }

    public int GetScenarioWatchedCountForRanking()
    {
        return DataManager.ins.watchedRebirthScenarios.Count;
    }
}
