/// <summary>A song that heals the target by _persent percent of its max HP each second.</summary>
public class Skill_Play : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.PLAY; }
    }

    protected override int hpPerTick
    {
        get { return 1; }
    }

    public void Play(HeroUnit _onwer, int _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
