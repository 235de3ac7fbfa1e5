/// <summary>Lowers the target's hit rate by _persent percent.</summary>
public class Skill_HitRateDown : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.HIT_RATE_DOWN; }
    }

    protected override void Apply(int _sign)
    {
        target.hitRatePersent -= _sign * value;
    }

    public void Play(float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
