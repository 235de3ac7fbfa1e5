/// <summary>Raises the target's attack by _persent percent.</summary>
public class Skill_AtkUp : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.ATK_UP; }
    }

    protected override void Apply(int _sign)
    {
        // With value 20, atkPersent rises by 20 on Begin, so CalDamage scales attack by 1.2 until
        // End subtracts it.
        target.atkPersent += _sign * value;
    }

    public void Play(float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
