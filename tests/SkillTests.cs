/*
 * Exercises JavisSkill's casting path on a battle scene built for each test. Play takes a skill
 * set (rate, time and value), the skill id, the prefab from CreateSkill2, an owner and a target
 * list. It applies effects that the engine loop later expires. The helpers build heroes with a
 * side and unit code, a one-second skill set of order 103, and a cast at rate 100. Tests then read
 * hero fields (stat percentages, shield, hp, isCasting and the skills list) to watch each effect
 * land and be undone. The combo test also edits DicSkillOrder row 103, which Play reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests
{
    public SkillTests()
    {
        // Runs before each fact: it replaces the shared DataManager and builds the battle scene
        // that the casts need.
        DataManager.ins = new DataManager();
        Scene.BuildBattle();
    }

    static HeroUnit Hero(EUnitSide side, int code = 1)
    {
        return Scene.Build<HeroUnit>("Hero", h => { h.unitSide = side; h.unitCode = code; });
    }

    static InfoSkillSet Set(int rate, int value = 10)
    {
        // Order 103 ties the set to DicSkillOrder row 103, whose extra2 the combo test changes. A
        // skill_time of 1 makes effects last one second, which the 0.5 s and 1.3 s checks bracket.
        return new InfoSkillSet { skill_order = 103, skill_rate = rate, skill_time = 1f, skill_value = value };
    }

    static void Cast(ESkill skill, HeroUnit owner, params Unit[] targets)
    {
        // Rate 100 lands on every target, as the rate test shows; each cast gets its own prefab.
        JavisSkill.Play(Set(100), skill, JavisSkill.CreateSkill2(skill), owner, targets.ToList());
    }

    [Fact]
    public void CreateSkill2GivesThePrefabOfEachSkillThatHasOne()
    {
        var prefabs = Enum.GetValues<ESkill>().Where(s => JavisSkill.CreateSkill2(s) != null).ToList();
        // Twenty-three skills have a prefab. THORNS and CANCEL_CASTING have none, and cancel
        // casting is played with a null prefab further down.
        Assert.Equal(23, prefabs.Count);
        Assert.DoesNotContain(ESkill.THORNS, prefabs);
        Assert.DoesNotContain(ESkill.CANCEL_CASTING, prefabs);

        Skill poison = JavisSkill.CreateSkill2(ESkill.POISON).GetComponent<Skill_Poison>();
        Assert.Equal("skill_icon_5", JavisSkill.GetIconName(poison));
    }

    [Fact]
    public void EachEffectLandsOnItsTargetForItsTimeThenIsUndoneAndGone()
    {
        // Expected hero state while each effect is active, with skill_value 10. Crowd control
        // clears isCasting, and stat effects move the matching percentage by plus or minus 10.
        // Blinding lowers hit rate, shield gives 100, and HP_UP lifts max hp from 1000 to 1100 and
        // hp from 500 to 600.
        var during = new Dictionary<ESkill, Func<HeroUnit, bool>>
        {
            [ESkill.STUN] = h => !h.isCasting, [ESkill.FREEZING] = h => !h.isCasting, [ESkill.SILENCE] = h => !h.isCasting,
            [ESkill.ATK_UP] = h => h.atkPersent == 10, [ESkill.ATK_DOWN] = h => h.atkPersent == -10,
            [ESkill.MATK_UP] = h => h.matkPersent == 10, [ESkill.MATK_DOWN] = h => h.matkPersent == -10,
            [ESkill.DEF_UP] = h => h.defPersent == 10, [ESkill.DEF_DOWN] = h => h.defPersent == -10,
            [ESkill.MDEF_UP] = h => h.mdefPersent == 10, [ESkill.MDEF_DOWN] = h => h.mdefPersent == -10,
            [ESkill.HIT_RATE_UP] = h => h.hitRatePersent == 10, [ESkill.HIT_RATE_DOWN] = h => h.hitRatePersent == -10,
            [ESkill.BLINDED] = h => h.hitRatePersent == -10, [ESkill.SHIELD] = h => h.shield == 100,
            [ESkill.HP_UP] = h => h.unitHP.maxHp == 1100 && h.unitHP.hp == 600,
        };
        var owner = Hero(EUnitSide.Player);
        var targets = new Dictionary<ESkill, HeroUnit>();
        foreach (ESkill skill in Enum.GetValues<ESkill>())
        {
            // LEADER_BONUS is skipped because it is played through Play2 on the owner alone.
            if (JavisSkill.CreateSkill2(skill) == null || skill == ESkill.LEADER_BONUS) continue;
            var target = targets[skill] = Hero(EUnitSide.Enemy);
            target.isCasting = true;
            target.unitHP.hp = 500;
            Cast(skill, owner, target);
            // Recovery heals at once and leaves no lasting effect, so it is checked after the
            // loop: 500 becomes 600.
            if (skill == ESkill.RECOVERY) continue;
            Assert.Equal(skill, Assert.Single(target.skills).skillId);
            Assert.True(during.GetValueOrDefault(skill, h => true)(target), skill.ToString());
        }
        Assert.Equal(600, targets[ESkill.RECOVERY].unitHP.hp);
        Assert.Empty(targets[ESkill.RECOVERY].skills);

        // At 0.5 s, inside the one-second time, every lasting effect is still attached. By 1.3 s
        // all are removed and their stat changes undone.
        EngineLoop.Run(0.5f);
        Assert.All(targets.Values.Where(t => t != targets[ESkill.RECOVERY]), t => Assert.Single(t.skills));
        EngineLoop.Run(0.8f);
        foreach (var (skill, target) in targets)
        {
            Assert.Empty(target.skills);
            Assert.Equal(0, target.atkPersent + target.matkPersent + target.defPersent + target.mdefPersent + target.hitRatePersent + target.shield);
            Assert.Equal(1000, target.unitHP.maxHp);
        }
        // Poison, burn and shock have taken 100 from 500 by the end, while PLAY ends at 600.
        Assert.Equal(400, targets[ESkill.POISON].unitHP.hp);
        Assert.Equal(400, targets[ESkill.BURN].unitHP.hp);
        Assert.Equal(400, targets[ESkill.ELECTRIC_SHOCK].unitHP.hp);
        Assert.Equal(600, targets[ESkill.PLAY].unitHP.hp);
    }

    [Fact]
    public void ThePhysicsCureRemovesOnlyPhysicalEffects()
    {
        var owner = Hero(EUnitSide.Player);
        var target = Hero(EUnitSide.Player);
        // The physics cure removes stun and poison but keeps burn, and the cure itself stays in
        // the list.
        Cast(ESkill.STUN, owner, target);
        Cast(ESkill.POISON, owner, target);
        Cast(ESkill.BURN, owner, target);
        Cast(ESkill.STATE_CURE_PHYSICS, owner, target);
        Assert.Equal(new[] { ESkill.BURN, ESkill.STATE_CURE_PHYSICS }, target.skills.Select(s => s.skillId));
    }

    [Fact]
    public void RatesRollPerTargetAndDeadOrNonHeroTargetsAreSkipped()
    {
        var owner = Hero(EUnitSide.Player);
        var heroes = Enumerable.Range(0, 20).Select(i => Hero(EUnitSide.Enemy)).ToList<Unit>();
        GameObject stun = JavisSkill.CreateSkill2(ESkill.STUN);
        // With rate 0 none of the twenty heroes gets the stun, and with rate 100 each one does, so
        // the roll is made for each target.
        JavisSkill.Play(Set(0), ESkill.STUN, stun, owner, heroes);
        Assert.All(heroes, h => Assert.Empty(((HeroUnit)h).skills));
        JavisSkill.Play(Set(100), ESkill.STUN, stun, owner, heroes);
        Assert.All(heroes, h => Assert.Single(((HeroUnit)h).skills));

        var dead = Hero(EUnitSide.Enemy);
        dead.unitHP.hp = 0;
        // A dead hero and a plain Unit that is not a HeroUnit are both passed; neither the debuff
        // nor the attack changes the dead hero.
        var plain = Scene.Build<Unit>("Tower", u => { });
        Cast(ESkill.ATK_DOWN, owner, dead, plain);
        Cast(ESkill.NORMAL_ATTACK, owner, dead);
        Assert.Empty(dead.skills);
        Assert.Equal(0, dead.unitHP.hp);
    }

    [Fact]
    public void TheShieldShakesTheCameraOnlyForOwners1_4And103()
    {
        Transform cam = PGameCam.ins.shakeBody.transform;
        // Owner code 2 leaves the camera at the origin. Code 103 moves it, and it is back at the
        // origin within 0.4 s.
        Cast(ESkill.SHIELD, Hero(EUnitSide.Player, 2), Hero(EUnitSide.Player));
        Assert.Equal(new Vector3(), cam.position);
        Cast(ESkill.SHIELD, Hero(EUnitSide.Player, 103), Hero(EUnitSide.Player));
        Assert.NotEqual(new Vector3(), cam.position);
        EngineLoop.Run(0.4f);
        Assert.Equal(new Vector3(), cam.position);
    }

    [Fact]
    public void CancelCastingStopsOnlyCastersAndTheAttackingFormHitsFirst()
    {
        var owner = Hero(EUnitSide.Player);
        var caster = Hero(EUnitSide.Enemy);
        var idle = Hero(EUnitSide.Enemy);
        caster.isCasting = true;
        // Cancel casting clears isCasting on the caster without harming it. The attacking form
        // also takes 100 hp from both the caster and the idle target.
        JavisSkill.Play(Set(100, 100), ESkill.CANCEL_CASTING, null, owner, new List<Unit> { caster, idle });
        Assert.False(caster.isCasting);
        Assert.Equal(1000, caster.unitHP.hp);

        caster.isCasting = true;
        JavisSkill.Play(Set(100, 100), ESkill.ATK_CANCEL_CASTING, null, owner, new List<Unit> { caster, idle });
        Assert.False(caster.isCasting);
        Assert.Equal(900, caster.unitHP.hp);
        Assert.Equal(900, idle.unitHP.hp);
    }

    [Fact]
    public void AttacksDealTheAttackersDamageThroughEffectsAndCombosMayResetTheCooldown()
    {
        var owner = Hero(EUnitSide.Player);
        var target = Hero(EUnitSide.Enemy);
        // With skill_value 100, a plain attack takes 1000 to 900. The second hit, with +50%
        // attack, +20% defence and a 100 shield, removes only 20 hp and uses up the shield.
        JavisSkill.Play(Set(100, 100), ESkill.NORMAL_ATTACK, null, owner, new List<Unit> { target });
        Assert.Equal(900, target.unitHP.hp);

        owner.atkPersent = 50;
        target.shield = 100;
        target.defPersent = 20;
        JavisSkill.Play(Set(100, 100), ESkill.NORMAL_ATTACK, null, owner, new List<Unit> { target });
        Assert.Equal(880, target.unitHP.hp);
        Assert.Equal(0, target.shield);

        // The combo takes 120 more (880 to 760). With extra2 at 0 the remaining cooldown is 0, and
        // at 100 it is 1. The row is set back to 50 afterwards because the table is static and
        // shared across facts.
        DicSkillOrder.dicData[103].extra2 = 0;
        JavisSkill.Play(Set(100, 100), ESkill.COMBO_ATTACK, null, owner, new List<Unit> { target });
        Assert.Equal(760, target.unitHP.hp);
        Assert.Equal(0, owner.unitInfo.skillCooldown.remainTime);
        DicSkillOrder.dicData[103].extra2 = 100;
        JavisSkill.Play(Set(100, 100), ESkill.COMBO_ATTACK, null, owner, new List<Unit> { target });
        Assert.Equal(1, owner.unitInfo.skillCooldown.remainTime);
        DicSkillOrder.dicData[103].extra2 = 50;
    }

    [Fact]
    public void LeaderBonusRaisesTheOwnersAttack()
    {
        var owner = Hero(EUnitSide.Player);
        // Play2 gets no skill set and a null target list, and acts on the owner.
        JavisSkill.Play2(ESkill.LEADER_BONUS, JavisSkill.CreateSkill2(ESkill.LEADER_BONUS), owner, null);
        Assert.Equal(10, owner.atkPersent);
    }

    [Theory]
    [InlineData(ESkillShot.ALL, true, true)]
    [InlineData(ESkillShot.FIRST, true, false)]
    [InlineData(ESkillShot.SECOND, false, true)]
    public void SkillNowPlaysTheEntriesTheShotPicks(ESkillShot shot, bool first, bool second)
    {
        // The two groups are selected in order: FIRST plays only on group one (a), SECOND only on
        // group two (b), and ALL on both. ATK_UP shows on a and DEF_UP on b, and neither crosses
        // over.
        var attack = new InfoSkillAttack { onwer = Hero(EUnitSide.Player) };
        var a = Hero(EUnitSide.Player);
        var b = Hero(EUnitSide.Player);
        foreach (var skill in new[] { ESkill.ATK_UP, ESkill.DEF_UP })
        {
            attack.dicSkill[skill] = JavisSkill.CreateSkill2(skill);
            attack.dicSkillSet[skill] = Set(100);
        }
        attack.selectedHeros.Add(new List<Unit> { a });
        attack.selectedHeros.Add(new List<Unit> { b });
        JavisSkill.SkillNow(attack, shot);
        Assert.Equal(first ? 10 : 0, a.atkPersent);
        Assert.Equal(second ? 10 : 0, b.defPersent);
        Assert.Equal(0, a.defPersent + b.atkPersent);
    }

    [Fact]
    public void SkillSetsFollowTheHeldRatingAndCombosAreFoundInEitherSlot()
    {
        // Rating 2 on hero 1 gives the skill orders 101 and 103. Hero 1 has no combo attack, while
        // heroes 2 and 3 have one.
        DataManager.ins.heroRatings[1] = 2;
        Assert.Equal(new[] { 101, 103 }, JavisSkill.GetAllSkillSet(1).Select(s => s.skill_order));
        Assert.False(JavisSkill.HasSkill_ComboAttack(1));
        Assert.True(JavisSkill.HasSkill_ComboAttack(2));
        Assert.True(JavisSkill.HasSkill_ComboAttack(3));
    }

    [Fact]
    public void TheAiCastsAlwaysButAHealerWaitsForALiveUnitOnItsSideBelow80Percent()
    {
        // A code 1 hero is cleared to cast. The code 5 healer casts for a side only when a live
        // unit of that side is below 80% hp: 790 of 1000 counts, 800 does not, and a hero at 0 hp
        // is ignored.
        var healer = Hero(EUnitSide.Player, 5);
        Assert.True(JavisSkillAI.Check_Skill_AI(EUnitSide.Player, Hero(EUnitSide.Player, 1)));
        var ally = Hero(EUnitSide.Player);
        var enemy = Hero(EUnitSide.Enemy);
        ally.unitHP.hp = 800;
        enemy.unitHP.hp = 790;
        Assert.False(JavisSkillAI.Check_Skill_AI(EUnitSide.Player, healer));
        Assert.True(JavisSkillAI.Check_Skill_AI(EUnitSide.Enemy, healer));

        ally.unitHP.hp = 790;
        enemy.unitHP.hp = 800;
        Assert.True(JavisSkillAI.Check_Skill_AI(EUnitSide.Player, healer));
        Assert.False(JavisSkillAI.Check_Skill_AI(EUnitSide.Enemy, healer));
        ally.unitHP.hp = 0;
        Assert.False(JavisSkillAI.Check_Skill_AI(EUnitSide.Player, healer));
    }
}
