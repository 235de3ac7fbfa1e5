/// <summary>
/// Static helpers on heroes: the rating the player holds and the strength of their skills.
/// </summary>
public class JavisHero
{
    public static int GetRating(int _heroId)
    {
        return DataManager.ins.GetUnitRating(_heroId);
    }

    /// <summary>
    /// skill_value raised by 10% a star: the hero's star for the player's side, the stage's enemy
    /// star for the enemy's.
    /// </summary>
    public static float GetSkillPersent(EUnitSide _side, int _unitCode, InfoSkillSet _skillset)
    {
        int star = _side == EUnitSide.Player ? DataManager.ins.GetHeroStar(_unitCode) : JavisStage.LoopStageToEnemyStar(DataManager.ins.stage);
        return _skillset.skill_value * (1f + 0.1f * star);
    }
}
