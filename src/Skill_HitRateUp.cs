/// <summary>Raises the target's hit rate by _persent percent.</summary>
public class Skill_HitRateUp : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.HIT_RATE_UP; }
    }

    protected override void Apply(int _sign)
    {
        // CalDamage lands at chance 100 + hitRatePersent, so a raise of 20 gives 120, a sure hit;
        // the undo subtracts the same value.
        target.hitRatePersent += _sign * value;
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
