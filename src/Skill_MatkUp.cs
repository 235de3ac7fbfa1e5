/// <summary>Raises the target's magic attack by _persent percent.</summary>
public class Skill_MatkUp : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.MATK_UP; }
    }

    protected override void Apply(int _sign)
    {
        target.matkPersent += _sign * value;
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
