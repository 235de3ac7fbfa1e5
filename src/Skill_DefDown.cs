/// <summary>Lowers the target's defence by _persent percent.</summary>
public class Skill_DefDown : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.DEF_DOWN; }
    }

    protected override void Apply(int _sign)
    {
        // If defPersent was 0, value 30 makes it -30, so Damaged passes physical hits at 130%
        // until End.
        target.defPersent -= _sign * value;
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
