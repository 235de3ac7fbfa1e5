/// <summary>Freezes the target: its cast stops.</summary>
public class Skill_Freezing : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.FREEZING; }
    }

    /// <summary>
    /// Read by Begin, which clears the target's isCasting when the effect lands; the ticks do not
    /// repeat it.
    /// </summary>
    protected override bool stopsCasting
    {
        get { return true; }
    }

    public void Play(HeroUnit _onwer, float _time, HeroUnit _target)
    {
        Begin(_target, 0, _time);
    }
}
