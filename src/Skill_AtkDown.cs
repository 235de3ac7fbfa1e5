/// <summary>Lowers the target's attack by _persent percent.</summary>
public class Skill_AtkDown : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.ATK_DOWN; }
    }

    protected override void Apply(int _sign)
    {
        // With value 20, atkPersent drops by 20 on Begin and rises by 20 at End, which restores
        // it.
        target.atkPersent -= _sign * value;
    }

    public void Play(float _persent, float _time, HeroUnit _target)
    {
        Begin(_target, _persent, _time);
    }
}
