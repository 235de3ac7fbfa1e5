/// <summary>Raises the target's max HP, and its HP with it, by _persent percent.</summary>
public class Skill_HpUp : Skill
{
    private float amount;

    public override ESkill skillId
    {
        get { return ESkill.HP_UP; }
    }

    protected override void Apply(int _sign)
    {
        if (_sign > 0)
        {
            amount = maxHpPersent;
        }
        target.unitHP.maxHp += _sign * amount;
        target.AddHp(_sign > 0 ? amount : 0);
    }

    public void Play(HeroUnit _onwer, float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
