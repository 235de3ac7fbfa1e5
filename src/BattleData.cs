using System.Collections.Generic;
using UnityEngine;

/// <summary>The skills; each value is the skill's id.</summary>
public enum ESkill
{
    STUN = 1,
    FREEZING = 2,
    RECOVERY = 3,
    PLAY = 4,
    POISON = 5,
    BURN = 6,
    ATK_UP = 7,
    ATK_DOWN = 8,
    MATK_UP = 9,
    MATK_DOWN = 10,
    DEF_UP = 11,
    DEF_DOWN = 12,
    MDEF_UP = 13,
    MDEF_DOWN = 14,
    SHIELD = 15,
    HP_UP = 16,
    BLINDED = 17,
    SILENCE = 18,
    STATE_CURE_PHYSICS = 19,
    ELECTRIC_SHOCK = 20,
    HIT_RATE_UP = 21,
    HIT_RATE_DOWN = 22,
    THORNS = 23,
    RESURRECTION = 24,
    LEADER_BONUS = 25,
    NORMAL_ATTACK = 28,
    COMBO_ATTACK = 29,
    CANCEL_CASTING = 30,
    ATK_CANCEL_CASTING = 31,
}

public enum ESkillShot
{
    ALL,
    FIRST,
    SECOND,
}

public enum EUnitSide
{
    Player,
    Enemy,
}

/// <summary>One skill of a hero at a rating: its order in DicSkillOrder, chance, time and value.</summary>
public class InfoSkillSet
{
    public int skill_order;
    public int skill_rate;
    public float skill_time;
    public int skill_value;
}

/// <summary>A cast of several skills: each entry of dicSkill hits the target list at its position.</summary>
public class InfoSkillAttack
{
    public HeroUnit onwer;
    public Dictionary<ESkill, GameObject> dicSkill = new Dictionary<ESkill, GameObject>();
    public Dictionary<ESkill, InfoSkillSet> dicSkillSet = new Dictionary<ESkill, InfoSkillSet>();
    public List<List<Unit>> selectedHeros = new List<List<Unit>>();
}

public struct DamageInfo
{
    public bool isHit;
    public int damage;
}

public class UnittHP
{
    public float hp = 1000;
    public float maxHp = 1000;

    public float finalHpPersent
    {
        get { return hp / maxHp; }
    }
}

public class SkillCooldown
{
    public float remainTime;

    public void SetRemainTime(float _time)
    {
        remainTime = _time;
    }
}

public class UnitInfo
{
    public SkillCooldown skillCooldown = new SkillCooldown();
}
