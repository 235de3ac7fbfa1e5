/// <summary>A shield of _persent percent of the target's max HP that absorbs damage.</summary>
public class Skill_Shield : Skill
{
    private float amount;

    public override ESkill skillId
    {
        get { return ESkill.SHIELD; }
    }

    protected override void Apply(int _sign)
    {
        if (_sign > 0)
        {
            amount = maxHpPersent;
        }
        target.shield = UnityEngine.Mathf.Max(0, target.shield + _sign * amount);
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
