using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero in battle: its side, attack, the percents its skill effects add to its stats, its
/// shield, whether it is casting, its cooldown and the skill effects on it.
/// </summary>
public class HeroUnit : Unit
{
    public EUnitSide unitSide;
    public UnitInfo unitInfo = new UnitInfo();
    public bool isCasting;
    public int atk = 100;
    public float atkPersent;
    public float matkPersent;
    public float defPersent;
    public float mdefPersent;
    public float hitRatePersent;
    public float shield;
    public List<Skill> skills = new List<Skill>();

    /// <summary>A hit of _persent percent of the attack raised by the attack effects; it lands at the hit rate.</summary>
    public DamageInfo CalDamage(int _persent)
    {
        DamageInfo info = new DamageInfo();
        info.isHit = PUtil.IsChance100(100 + (int)hitRatePersent);
        if (info.isHit)
        {
            info.damage = Mathf.RoundToInt(atk * (100 + atkPersent) / 100f * _persent / 100f);
        }
        return info;
    }

    /// <summary>
    /// Takes the hit lowered by the defence (physical) or magic defence percent, then by the
    /// shield; _info.damage becomes what reached the HP.
    /// </summary>
    public void Damaged(ref DamageInfo _info, bool _isPhysics)
    {
        float damage = _info.damage * Mathf.Max(0, 100 - (_isPhysics ? defPersent : mdefPersent)) / 100f;
        float absorbed = Mathf.Min(shield, damage);
        shield -= absorbed;
        _info.damage = Mathf.RoundToInt(damage - absorbed);
        AddHp(-_info.damage);
    }

    public void AddHp(float _amount)
    {
        unitHP.hp = Mathf.Clamp(unitHP.hp + _amount, 0, unitHP.maxHp);
    }
}
