/// <summary>Heals the target at once by _heal percent of its max HP.</summary>
public class Skill_Recovery : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.RECOVERY; }
    }

    protected override void Apply(int _sign)
    {
        if (_sign > 0)
        {
            target.AddHp(maxHpPersent);
        }
    }

    public void Play(HeroUnit _onwer, int _heal, HeroUnit _target)
    {
        Begin(_target, _heal, 0);
    }
}
