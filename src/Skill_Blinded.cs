/// <summary>Blinds the target: its hit rate falls by _persent percent.</summary>
public class Skill_Blinded : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.BLINDED; }
    }

    public override bool isPhysics
    {
        get { return true; }
    }

    protected override void Apply(int _sign)
    {
        target.hitRatePersent -= _sign * value;
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
