/// <summary>Removes the physical effects from the target when it lands and each second of its time.</summary>
public class Skill_StateCurePhysics : Skill
{
    public override ESkill skillId
    {
        get { return ESkill.STATE_CURE_PHYSICS; }
    }

    protected override void Apply(int _sign)
    {
        if (_sign > 0)
        {
            OnTick();
        }
    }

    protected override void OnTick()
    {
        foreach (Skill skill in target.skills.ToArray())
        {
            if (skill.isPhysics)
            {
                skill.End();
            }
        }
    }

    public void Play(HeroUnit _onwer, float _value, float _time, HeroUnit _target)
    {
        Begin(_target, _value, _time);
    }
}
