/*
 * Loads skill effect prefabs and applies skills in battle. CreateSkill2 maps an ESkill to a prefab
 * asset, and Play or Play2 later instantiates that prefab once for each accepted target and starts
 * its component. SkillNow drives Play from an InfoSkillAttack, pairing each entry of dicSkill with
 * the hero list at the same position in selectedHeros. Normal, combo and cancel-casting skills use
 * no prefab and instead deal damage or interrupt casts directly through HeroUnit. JavisSkill also
 * answers lookups from DicHero and DicSkillOrder, and JavisSkillAI decides whether a unit may use
 * its skill, based on its unit class and the hit points of units on the field.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class JavisSkill
{
    /// <summary>
    /// Returns the prefab asset, not an instance; Play later receives it as _resSkill. THORNS,
    /// RESURRECTION, the attack kinds, the cancel-casting kinds and any unlisted value return null,
    /// and Resources.Load also yields null when no asset exists at the path. For those skills the
    /// result must not be instantiated.
    /// </summary>
    public static GameObject CreateSkill2(ESkill _targetSkill)
    {
        GameObject _resSkill = null;

        // Paths are relative to a Resources folder, as Resources.Load requires.
        switch (_targetSkill)
        {
            case ESkill.LEADER_BONUS:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_LeaderPositionBonusAtk");
                break;
            case ESkill.STUN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Stun");
                break;
            case ESkill.FREEZING:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Freezing");
                break;
            case ESkill.RECOVERY:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Recovery");
                break;
            case ESkill.PLAY:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Play");
                break;
            case ESkill.POISON:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Poison");
                break;
            case ESkill.BURN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Burn");
                break;
            case ESkill.ATK_UP:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_AtkUp");
                break;
            case ESkill.ATK_DOWN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_AtkDown");
                break;
            case ESkill.MATK_UP:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_MatkUp");
                break;
            case ESkill.MATK_DOWN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_MatkDown");
                break;
            case ESkill.DEF_DOWN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_DefDown");
                break;
            case ESkill.DEF_UP:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_DefUp");
                break;
            case ESkill.SHIELD:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Shield");
                break;
            case ESkill.HP_UP:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_HpUp");
                break;
            case ESkill.MDEF_UP:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_MdefUp");
                break;
            case ESkill.MDEF_DOWN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_MdefDown");
                break;
            case ESkill.BLINDED:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Blinded");
                break;
            case ESkill.SILENCE:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_Silence");
                break;
            case ESkill.STATE_CURE_PHYSICS:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_StateCurePhysics");
                break;
            case ESkill.ELECTRIC_SHOCK:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_ElectricShock");
                break;
            case ESkill.HIT_RATE_DOWN:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_HitRateDown");
                break;
            case ESkill.HIT_RATE_UP:
                _resSkill = Resources.Load<GameObject>("Prefabs/Skill/Skill_HitRateUp");
                break;
            case ESkill.THORNS:
                break;
            case ESkill.RESURRECTION:
                break;
            // Play handles these kinds without touching _resSkill, so null is the expected result
            // for them.
            case ESkill.NORMAL_ATTACK:
            case ESkill.COMBO_ATTACK:
            case ESkill.CANCEL_CASTING:
            case ESkill.ATK_CANCEL_CASTING:
                break;
            default:
                break;
        }


        return _resSkill;
    }


    /// <summary>
    /// Builds the name from the numeric value of skillId, so a skillId whose int value is 12 yields
    /// "skill_icon_12".
    /// </summary>
    public static string GetIconName(Skill _skill)
    {
        return "skill_icon_" + (int)_skill.skillId;
    }


    /// <summary>
    /// Handles only LEADER_BONUS; any other ESkill does nothing and _targets is never read. Init
    /// receives only the owner, so the effect is configured from the owner and not from a target
    /// list.
    /// </summary>
    public static void Play2(ESkill _skill, GameObject _resSkill, HeroUnit _onwer, List<Unit> _targets)
    {
        GameObject _objSkill = null;


        switch (_skill)
        {
            case ESkill.LEADER_BONUS:
                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                var skill = _objSkill.GetComponent<Skill_LeaderPositionBonusAtk>();
                skill.Init(_onwer);
                skill.Play();
                break;
        }
    }

    /// <summary>
    /// Applies one skill from a skill set to a target list. Most cases share one pattern: keep
    /// targets that are HeroUnit and isLive_canTarget, optionally pass a PUtil.IsChance100 roll on
    /// skill_rate, then instantiate a fresh copy of _resSkill for that target and call Init and
    /// then Play on its component. Rolls are made per target, so of three targets some may be
    /// affected and others not. Amounts from GetSkillPersent are computed once, before the loop, so
    /// every target gets the same amount. LEADER_BONUS is not handled here; it goes through Play2.
    /// </summary>
    public static void Play(InfoSkillSet _skillset, ESkill _skill, GameObject _resSkill, HeroUnit _onwer, List<Unit> _targets)
    {
        // Holds only the latest instance; nothing after the loops reads it.
        GameObject _objSkill = null;


        switch (_skill)
        {
            // STUN and FREEZING pass only a duration from the skill set, with no strength value.
            case ESkill.STUN:

                for (int i = 0; i < _targets.Count; i++)
                {
                    // Other Unit kinds in the list are skipped without notice, as are units that
                    // are not isLive_canTarget.
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            // A separate instance per target means each effect runs on its own
                            // component with its own target.
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_Stun>();
                            // In every prefab case Init runs before Play on the new component.
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            case ESkill.FREEZING:

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_Freezing>();
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_time, target);
                        }
                    }
                }

                break;

            // RECOVERY, PLAY, ATK_UP, SHIELD and HP_UP reach every eligible target without a
            // skill_rate roll.
            case ESkill.RECOVERY:

                // Computed from the caster's side, unit code and skill set, not from the target;
                // the (int) cast below truncates it, so a value of 37.9 heals by 37.
                float heal = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                        var skill = _objSkill.GetComponent<Skill_Recovery>();
                        skill.Init();
                        skill.Play(_onwer, (int)heal, target);
                    }
                }
                break;

            // Unbraced sections share one scope, so heal, shield, hp and hit must stay distinct
            // names; the braced sections can reuse play, atk and def.
            case ESkill.PLAY:
                {
                    float play = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_Play>();
                            skill.Init();
                            skill.Play(_onwer, (int)play, _skillset.skill_time, target);
                        }
                    }
                    break;
                }
            // POISON, BURN, BLINDED, SILENCE, STATE_CURE_PHYSICS, ELECTRIC_SHOCK and HIT_RATE_UP
            // pass skill_value straight from the skill set instead of a GetSkillPersent result.
            case ESkill.POISON:
                {
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_Poison>();
                                skill.Init();
                                skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                            }
                        }
                    }

                    break;
                }
            case ESkill.BURN:
                {
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_Burn>();
                                skill.Init();
                                skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            // ATK_UP, ATK_DOWN and HIT_RATE_DOWN call Play without the owner; the other stat cases
            // pass _onwer first.
            case ESkill.ATK_UP:
                {
                    float atk = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_AtkUp>();
                            skill.Init();
                            skill.Play(atk, _skillset.skill_time, target);
                        }
                    }
                    break;
                }
            // Unlike ATK_UP, the lowering is gated by a skill_rate roll for each target.
            case ESkill.ATK_DOWN:
                {
                    float atk = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_AtkDown>();
                                skill.Init();
                                skill.Play(atk, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            case ESkill.MATK_UP:
                {
                    float play = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_MatkUp>();
                                skill.Init();
                                skill.Play(_onwer, play, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            case ESkill.MATK_DOWN:
                {
                    float play = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_MatkDown>();
                                skill.Init();
                                skill.Play(_onwer, play, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            case ESkill.DEF_DOWN:
                {
                    float play = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_DefDown>();
                                skill.Init();
                                skill.Play(_onwer, play, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            // DEF_UP and MDEF_UP truncate the amount to int, while DEF_DOWN, MDEF_DOWN and the
            // attack stat cases pass the float unchanged.
            case ESkill.DEF_UP:
                {
                    float def = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_DefUp>();
                                skill.Init();
                                skill.Play(_onwer, (int)def, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            case ESkill.MDEF_UP:
                {
                    float def = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_MdefUp>();
                                skill.Init();
                                skill.Play(_onwer, (int)def, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            case ESkill.MDEF_DOWN:
                {
                    float def = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                    for (int i = 0; i < _targets.Count; i++)
                    {
                        var target = _targets[i] as HeroUnit;
                        if (target != null && _targets[i].isLive_canTarget)
                        {
                            if (PUtil.IsChance100(_skillset.skill_rate))
                            {
                                _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                                var skill = _objSkill.GetComponent<Skill_MdefDown>();
                                skill.Init();
                                skill.Play(_onwer, def, _skillset.skill_time, target);
                            }
                        }
                    }
                    break;
                }
            case ESkill.SHIELD:

                float shield = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                        var skill = _objSkill.GetComponent<Skill_Shield>();
                        skill.Init();
                        skill.Play(_onwer, shield, _skillset.skill_time, target);
                    }
                }

                // Adds one camera shake for casters whose unitCode is 1, 4 or 103, after all
                // shields are placed and regardless of how many targets qualified.
                if (_onwer.unitCode == 1 || _onwer.unitCode == 4 || _onwer.unitCode == 103)
                {
                    PGameCam.ins.shakeBody.PlayShakeVerticalPower3_2();
                }
                break;

            case ESkill.HP_UP:

                // Passed on as a float without truncation, unlike the RECOVERY amount.
                float hp = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                        var skill = _objSkill.GetComponent<Skill_HpUp>();
                        skill.Init();
                        skill.Play(_onwer, hp, _skillset.skill_time, target);
                    }
                }
                break;

            case ESkill.BLINDED:

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_Blinded>();
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            case ESkill.SILENCE:

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_Silence>();
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            case ESkill.STATE_CURE_PHYSICS:

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_StateCurePhysics>();
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            case ESkill.ELECTRIC_SHOCK:

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_ElectricShock>();
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            case ESkill.HIT_RATE_DOWN:

                var hit = JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_HitRateDown>();
                            skill.Init();
                            skill.Play(hit, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            case ESkill.HIT_RATE_UP:

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i] as HeroUnit;
                    if (target != null && _targets[i].isLive_canTarget)
                    {
                        if (PUtil.IsChance100(_skillset.skill_rate))
                        {
                            _objSkill = GameObject.Instantiate<GameObject>(_resSkill);
                            var skill = _objSkill.GetComponent<Skill_HitRateUp>();
                            skill.Init();
                            skill.Play(_onwer, _skillset.skill_value, _skillset.skill_time, target);
                        }
                    }
                }
                break;

            // ATK_CANCEL_CASTING first deals a normal attack to the whole list, then both variants
            // interrupt targets that are casting.
            case ESkill.CANCEL_CASTING:
            case ESkill.ATK_CANCEL_CASTING:

                // The attack runs before the cancel loop, and the loop reads isLive_canTarget
                // again for each target afterwards.
                if (_skill == ESkill.ATK_CANCEL_CASTING)
                {
                    SkillNow_NomalAttack(_onwer, _skillset, _targets);
                }

                for (int i = 0; i < _targets.Count; i++)
                {
                    if (_targets[i] != null && _targets[i].isLive_canTarget)
                    {
                        // The cast to HeroUnit is not null-checked, so a non-hero target here
                        // would throw when isCasting is read.
                        var enemy = _targets[i] as HeroUnit;

                        // Only targets with isCasting set are interrupted; the rest of the list is
                        // left untouched.
                        if (enemy.isCasting)
                        {
                            // Both variants use the CANCEL_CASTING instance from
                            // SkillResourcesHolder rather than instantiating _resSkill, and Play
                            // is called without Init.
                            Skill_CancelCasting skill = SkillResourcesHolder.ins.Get(ESkill.CANCEL_CASTING) as Skill_CancelCasting;
                            skill.Play(enemy);
                        }
                    }
                }

                break;

            // These ignore _resSkill and never roll skill_rate; every targetable unit in the list
            // is hit.
            case ESkill.NORMAL_ATTACK:
                SkillNow_NomalAttack(_onwer, _skillset, _targets);
                break;

            case ESkill.COMBO_ATTACK:
                SkillNow_ComboAttack(_onwer, _skillset, _targets);
                break;
        }
    }

    /// <summary>
    /// Deals damage to each targetable unit with a fresh DamageInfo from CalDamage, so each hit is
    /// calculated on its own. After each hit, a roll on extra2 of the skill-order row can set the
    /// caster's skill cooldown to 1.0 remaining, so three hits give three chances. The camera
    /// shakes once after the loop, even when no target was hit.
    /// </summary>
    private static void SkillNow_ComboAttack(HeroUnit _onwer, InfoSkillSet _skillset, List<Unit> _targets)
    {
        // Truncated before being handed to CalDamage, so 150.7 becomes 150.
        int atkPersent = (int)JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);
        // The set's skill_order must exist in DicSkillOrder.dicData; extra2 is the chance value
        // passed to IsChance100 below.
        int skillHitCooldown = DicSkillOrder.dicData[_skillset.skill_order].extra2; // 기술 타격 쿨타임 감소

        for (int i = 0; i < _targets.Count; i++)
        {
            if (_targets[i] != null && _targets[i].isLive_canTarget)
            {
                // Each target is cast straight to HeroUnit, so the list is expected to hold only
                // heroes here.
                DamageInfo ddd = _onwer.CalDamage(atkPersent);
                ((HeroUnit)(_targets[i])).Damaged(ref ddd, true);

                if (PUtil.IsChance100(skillHitCooldown))
                {
                    // Each successful roll sets the same value rather than reducing it further, so
                    // several successes leave 1.0, the same as one.
                    _onwer.unitInfo.skillCooldown.SetRemainTime(1.0f);
                }
            }
        }

        PGameCam.ins.shakeBody.PlayShakeVerticalPower3_2();
    }

    /// <summary>
    /// Same damage loop as the combo attack, without the cooldown roll; used by NORMAL_ATTACK and
    /// before the cancel loop of ATK_CANCEL_CASTING.
    /// </summary>
    private static void SkillNow_NomalAttack(HeroUnit _onwer, InfoSkillSet _skillset, List<Unit> _targets)
    {
        int atkPersent = (int)JavisHero.GetSkillPersent(_onwer.unitSide, _onwer.unitCode, _skillset);

        for (int i = 0; i < _targets.Count; i++)
        {
            if (_targets[i] != null && _targets[i].isLive_canTarget)
            {
                // Like the combo attack, each target is cast straight to HeroUnit.
                DamageInfo ddd = _onwer.CalDamage(atkPersent);
                ((HeroUnit)(_targets[i])).Damaged(ref ddd, true);
            }
        }

        // One shake per call, independent of how many targets were hit.
        PGameCam.ins.shakeBody.PlayShakeVerticalPower3_2();
    }



    /// <summary>
    /// Walks dicSkill and counts entries in side, so the first enumerated skill goes to
    /// selectedHeros[0] and the second to selectedHeros[1]. _skillShot limits which position runs:
    /// FIRST only position 0, SECOND only position 1, ALL every entry. The set and prefab for each
    /// skill come from dicSkillSet and dicSkill under the same key.
    /// </summary>
    public static void SkillNow(InfoSkillAttack _infoSkillAttack, ESkillShot _skillShot = ESkillShot.ALL)
    {
        int side = 0;
        foreach (var item in _infoSkillAttack.dicSkill)
        {
            if (_skillShot == ESkillShot.ALL ||
                (_skillShot == ESkillShot.FIRST && side == 0) ||
                (_skillShot == ESkillShot.SECOND && side == 1))
            {
                ESkill key = item.Key;

                // A position with an empty hero list is skipped without calling Play.
                if (_infoSkillAttack.selectedHeros[side].Count > 0)
                {
                    Play(_infoSkillAttack.dicSkillSet[key], key, _infoSkillAttack.dicSkill[key], _infoSkillAttack.onwer, _infoSkillAttack.selectedHeros[side]);
                }
            }
            // Incremented for filtered-out entries too, so positions stay aligned with
            // selectedHeros.
            side++;
        }
    }

    /// <summary>
    /// The current rating is looked up first, so the same hero id can return different skill sets
    /// as its rating changes.
    /// </summary>
    public static InfoSkillSet[] GetAllSkillSet(int _heroId)
    {
        int rating = JavisHero.GetRating(_heroId);
        return DicHero.GetSkillOrder(_heroId, rating);
    }

    /// <summary>
    /// Looks only at the rating-1 data and its first two skill orders; an order of 0 marks an empty
    /// slot and is skipped. Returns true when either filled slot maps to skill_id 29 or 31. The
    /// hero needs a rating-1 entry with at least two skill orders.
    /// </summary>
    public static bool HasSkill_ComboAttack(int _heroId)
    {
        int skillOrder1 = DicHero.dicData[_heroId].dicInfoByRating[1].skillOrders[0].skill_order;
        int skillOrder2 = DicHero.dicData[_heroId].dicInfoByRating[1].skillOrders[1].skill_order;

        if (skillOrder1 != 0)
        {
            int skillId1 = DicSkillOrder.dicData[skillOrder1].skill_id;
            if (skillId1 == 29 || skillId1 == 31)
            {
                return true;
            }
        }

        if (skillOrder2 != 0)
        {
            int skillId2 = DicSkillOrder.dicData[skillOrder2].skill_id;
            if (skillId2 == 29 || skillId2 == 31)
            {
                return true;
            }
        }

        return false;
    }

}




public class JavisSkillAI
{

    /// <summary>
    /// Decides whether a unit may use its skill now. A unit class other than 5 returns true at
    /// once. For class 5 the answer is true only when some living unit in its side's list is below
    /// 0.80 finalHpPersent: heroes on the field for Player, GetHitableUnits for Enemy.
    /// </summary>
    public static bool Check_Skill_AI(EUnitSide eUnitSide, Unit unit)
    {
        try
        {
            // Reading unitCode on a null unit throws here, and the catch below turns that into
            // true.
            var unittype = DicHero.GetUnitClass(unit.unitCode);
            if (unittype != 5)
            {
                return true;
            }

            switch (eUnitSide)
            {
                case EUnitSide.Player:
                    {
                        for (int i = 0; i < UnitManager.ins.GetPlayerHeroOnField().Length; i++)
                        {
                            // Dead units are skipped, so they cannot cause a true result.
                            if (UnitManager.ins.GetPlayerHeroOnField()[i].isLive == false)
                            {
                                continue;
                            }

                            UnittHP unitHP = UnitManager.ins.GetPlayerHeroOnField()[i].unitHP;

                            // Strictly below: a unit at exactly 0.80 does not count, one at 0.79
                            // does.
                            if (unitHP.finalHpPersent < .80f)
                            {
                                return true;
                            }
                        }

                        return false;
                    }

                case EUnitSide.Enemy:
                    {
                        for (int i = 0; i < UnitManager.ins.GetHitableUnits().Count; i++)
                        {
                            if (UnitManager.ins.GetHitableUnits()[i].isLive == false)
                            {
                                continue;
                            }
                            UnittHP unitHP = UnitManager.ins.GetHitableUnits()[i].unitHP;

                            if (unitHP.finalHpPersent < .80f)
                            {
                                return true;
                            }
                        }

                        return false;
                    }



            }
        }
        catch (Exception)
        {
            // Any failure while reading units counts as permission to use the skill.
            return true;
        }
        // Reached only for a side that is neither Player nor Enemy.
        return false;
    }

}
