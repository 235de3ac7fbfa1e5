/// <summary>Poison: hurts the target by _value percent of its max HP each second.</summary>
public class Skill_Poison : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.POISON; }
    }

    public override bool isPhysics
    {
        get { return true; }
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
