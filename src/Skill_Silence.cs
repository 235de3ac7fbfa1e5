/// <summary>Silences the target: its cast stops.</summary>
public class Skill_Silence : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.SILENCE; }
    }

    /// <summary>
    /// Makes Begin set the target's isCasting to false when it lands; the effect then lasts _time
    /// with ticks that add no HP.
    /// </summary>
    protected override bool stopsCasting
    {
        get { return true; }
    }

    public void Play(HeroUnit _onwer, float _value, float _time, HeroUnit _target)
    {
        Begin(_target, _value, _time);
    }
}
