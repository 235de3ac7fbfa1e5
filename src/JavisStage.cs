/*
 * Answers stage questions from boss, rebirth-scenario and stage tables: whether a stage has a
 * boss, which stages are loop stages and how far play may go.
 */
using UnityEngine;

public class JavisStage
{
    /// <summary>
    /// Any nonzero boss id counts as a boss stage.
    /// </summary>
    public static bool IsBossStage(int _stage)
    {
        int bossId = BossManager.GetBossId(_stage);
        if (bossId == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static int GetCanStoryRebirthStage()
    {
        var last = RebirthScenarioManager.ins.GetLastWatchedScenario();
        return RebirthScenarioManager.ins.GetNextScenarioStage(last);
    }

    /// <summary>
    /// Stages stay locked until both the final boss scenario and the final rebirth scenario are
    /// watched; watching only one still returns true.
    /// </summary>
    public static bool IsStageLockByScenario()
    {
        bool isLastBossScenario = BossManager.IsWatchedBossStageScenaerio(DicBoss.MAX_STAGE_INDEX);
        bool isLastRebirthScenario = RebirthScenarioManager.ins.IsWatched(DicRebirthScenario.MAX_INDEX);

        if (isLastBossScenario && isLastRebirthScenario)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Counts whole blocks of ten past the allowed boss stage: with 40 allowed, stage 65 gives 25 /
    /// 10 = 2. Stages that are not loop stages give 0.
    /// </summary>
    public static int LoopStageToEnemyStar(int _stage)
    {
        if (IsLoopStage(_stage))
        {
            int allowed =   BossManager.GetAllowedBossStageByRebirth();
            int loop = _stage - allowed;

            return loop / 10;
        }
        return 0;
    }

    /// <summary>
    /// Once both final scenarios are watched, no stage is a loop stage.
    /// </summary>
    public static bool IsLoopStage(int _stage)
    {
        if (IsStageLockByScenario())
        {
            if (_stage > BossManager.GetAllowedBossStageByRebirth())  // 보스 4까지만 깼으면 이것은 10레벨에 해당하는 것이라 이전에는 반복 스테이지라고 나왔음.
            {
                return true;
            }
            return false;
        }
        return false;
    }


    /// <summary>
    /// Caps the allowed stage by DicStage.MAX_STAGE, so an allowed value above the maximum returns
    /// the maximum.
    /// </summary>
    public static int GetMaxStageByBoss()
    {
        int allowed = BossManager.GetAllowedBossStageByRebirth();
        int max = DicStage.MAX_STAGE;
        return Mathf.Min(max, allowed);
    }

    public static int GetStageMax()
    {
        return DicStage.MAX_STAGE;
    }
}
