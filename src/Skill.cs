using System.Collections;
using UnityEngine;

/// <summary>
/// A skill effect on one hero: Begin applies it, then it lasts its time, ticking once a second;
/// at the end it is undone, leaves the hero's list of effects and destroys its object.
/// </summary>
public abstract class Skill : MonoBehaviour
{
    public abstract ESkill skillId { get; }
    public HeroUnit target { get; private set; }
    public float value { get; private set; }

    /// <summary>Whether a physics cure removes it.</summary>
    public virtual bool isPhysics
    {
        get { return false; }
    }

    /// <summary>Whether it stops the target's cast when it lands.</summary>
    protected virtual bool stopsCasting
    {
        get { return false; }
    }

    /// <summary>-1 hurts and +1 heals value percent of the max HP a tick.</summary>
    protected virtual int hpPerTick
    {
        get { return 0; }
    }

    /// <summary>value percent of the target's max HP.</summary>
    protected float maxHpPersent
    {
        get { return target.unitHP.maxHp * value / 100f; }
    }

    public void Init()
    {
        gameObject.name = skillId.ToString();
    }

    protected void Begin(HeroUnit _target, float _value, float _time)
    {
        target = _target;
        value = _value;
        target.skills.Add(this);
        if (stopsCasting)
        {
            target.isCasting = false;
        }
        Apply(1);
        StartCoroutine(Run(_time));
    }

    /// <summary>Applies the effect with _sign 1 and undoes it with -1.</summary>
    protected virtual void Apply(int _sign)
    {
    }

    protected virtual void OnTick()
    {
        target.AddHp(hpPerTick * maxHpPersent);
    }

    private IEnumerator Run(float _time)
    {
        for (float left = _time; left > 0; left -= 1f)
        {
            yield return new WaitForSeconds(Mathf.Min(1f, left));
            OnTick();
        }
        End();
    }

    public void End()
    {
        Apply(-1);
        target.skills.Remove(this);
        Destroy(gameObject);
    }
}
