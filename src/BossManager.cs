using System.Linq;
using UnityEngine;

/// <summary>
/// The bosses by stage, and how far the player may go: each rebirth story watched allows the next
/// boss, up to the last one.
/// </summary>
public class BossManager
{
    /// <summary>0 for a stage without a boss.</summary>
    public static int GetBossId(int _stage)
    {
        var boss = DicBoss.dicData.Values.FirstOrDefault(b => b.stage == _stage);
        return boss == null ? 0 : boss.boss_id;
    }

    public static bool IsWatchedBossStageScenaerio(int _index)
    {
        return DataManager.ins.watchedBossScenarios.Contains(_index);
    }

    public static int GetAllowedBossStageByRebirth()
    {
        int index = Mathf.Min(RebirthScenarioManager.ins.GetLastWatchedScenario() + 1, DicBoss.MAX_STAGE_INDEX);
        return DicBoss.dicData[index].stage;
    }
}
