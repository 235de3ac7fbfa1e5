/// <summary>Lowers the target's magic defence by _persent percent.</summary>
public class Skill_MdefDown : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.MDEF_DOWN; }
    }

    protected override void Apply(int _sign)
    {
        // Damaged scales magic hits by max(0, 100 - mdefPersent) / 100, so lowering 0 by 30 makes
        // a hit of 100 deal 130.
        target.mdefPersent -= _sign * value;
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
