/// <summary>Burn: hurts the target by _value percent of its max HP each second.</summary>
public class Skill_Burn : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.BURN; }
    }

    protected override int hpPerTick
    {
        get { return -1; }
    }

    public void Play(HeroUnit _onwer, float _value, float _time, HeroUnit _target)
    {
        Begin(_target, _value, _time);
    }
}
