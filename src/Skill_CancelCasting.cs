/// <summary>
/// Stops a cast. One instance, held by SkillResourcesHolder, serves every cast: it is not spent.
/// </summary>
public class Skill_CancelCasting : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.CANCEL_CASTING; }
    }

    public void Play(HeroUnit _target)
    {
        _target.isCasting = false;
    }
}
