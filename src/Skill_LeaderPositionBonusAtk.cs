/// <summary>The leader's bonus: raises its owner's attack by bonusPersent for the rest of the battle.</summary>
public class Skill_LeaderPositionBonusAtk : Skill
{
    public float bonusPersent = 10;
    private HeroUnit onwer;

    public override ESkill skillId
    {
        get { return ESkill.LEADER_BONUS; }
    }

    public void Init(HeroUnit _onwer)
    {
        Init();
        onwer = _onwer;
    }

    protected override void Apply(int _sign)
    {
        target.atkPersent += _sign * value;
    }

    public void Play()
    {
        Begin(onwer, bonusPersent, float.PositiveInfinity);
    }
}
