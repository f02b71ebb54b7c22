/*
 * Per-role combat helper that regenerates a role's current health and mana once per second of
 * accumulated frame time and builds damage records for basic attacks and skill effects. Every stat
 * read and write goes through the property accessor mProp, so Start or setPropIO must run before
 * Update, recovery or any damage method. Basic attacks go through getDamage, which picks physical,
 * magic or real handling from the attacker's base damage-sort stat. Skill effects go through
 * getSkillEffectDamage, which picks by the effect's type. Both paths end in the static formulas
 * damageFunc and damageRealFunc, and a passed recvProp snapshot replaces the attacker's live
 * attack, defense-percent and crit stats with fixed propList indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class roleBehaviorEventInner {
    public xdBaseRoleLogic mLg;
    public xdRolePropIOPut mProp;
    /// <summary>
    /// Multiplier applied to the whole health regeneration amount, but only while
    /// reduceRecHealthAge is above zero; mana regeneration ignores it.
    /// </summary>
    public float reduceRecHealth;
    /// <summary>
    /// Remaining seconds of reduced health regeneration. It is decremented every running frame and
    /// only clamped back to 0 on a one-second tick, so it can sit slightly negative between ticks,
    /// which still counts as inactive.
    /// </summary>
    public float reduceRecHealthAge;

	/// <summary>
	/// Seconds accumulated since the last regeneration tick.
	/// </summary>
	private float recoveryAge=0;

    public List<xdRolePropIOPut> mUpdateEventPropList = new List<xdRolePropIOPut>(0);


    public roleBehaviorEventInner() {

    }

    /// <summary>
    /// Binds the role logic and takes its propIO as the accessor; if lg tests false through its
    /// implicit bool conversion, mProp keeps whatever it held before.
    /// </summary>
    public void Start(xdBaseRoleLogic lg) {
        mLg = lg;
        if (mLg) {
            mProp = mLg.propIO;
        }
    }

    /// <summary>
    /// Stops both timers while the role is missing, recycled or dead, so a reduction window does
    /// not run out during that time.
    /// </summary>
    public void Update() {
        if (!mLg || mLg.mRecycleFlag || mLg.isRoleDead())
            return;

        recoveryAge += Time.deltaTime;
        reduceRecHealthAge -= Time.deltaTime;
        // At 60 fps, deltaTime is about 0.0167, so the tick fires after 61 frames at about 1.017
        // s. Resetting to 0 discards the excess, so ticks drift slightly longer than one second.
        if (recoveryAge > 1f) {//sec
            if (reduceRecHealthAge < 0)
                reduceRecHealthAge = 0;

            recoveryAge = 0;
            recoveryHealthMana();
        }
    }

    /// <summary>
    /// Replaces the accessor used by regeneration and every damage method, for example to point at
    /// a different property set after Start.
    /// </summary>
    public void setPropIO(xdRolePropIOPut ioPut) {
        mProp = ioPut;
    }

    /// <summary>
    /// Writes base stats through the current accessor, so mProp must already be set.
    /// </summary>
    public void setProp( xdRolePropSpc.xdRoleProp prop) {
        mProp.setBaseProp(prop);
    }

    /// <summary>
    /// Current health comes from the age value and the cap from the final value. Regeneration is
    /// flat rpHealthRecv plus healthMax times rpHealthRecvPre. For example, max 1000, flat 5 and
    /// percent 0.01 give 15 per tick, or 7.5 with reduceRecHealth 0.5 during a reduction window.
    /// </summary>
    private void recoveryHealthMana() {
        double healthMax = mProp.getFinalHealthProp();

        double health = mProp.getAgeHealthProp();
        if (reduceRecHealthAge > 0)
        {
            double healthRec = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecv);
            healthRec += healthMax * mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre);
            health += healthRec * (double )reduceRecHealth;
        }
        else {
            health += mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecv);
            health += healthMax * mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpHealthRecvPre);

        }
        // The cap is applied before the floor, so a non-positive healthMax always leaves health at
        // 0.
        health = health < healthMax ? health : healthMax;
        health = health > 0 ? health : 0;
        mProp.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpHealth, health);

        // Mana gets only the flat rpManaRecv with no percentage part. The final rpMana value
        // serves as its cap and 0 as its floor.
        float  mana = mProp.getAgeProp(xdRolePropSpc.enuXdRoleProp.rpMana);
        mana += mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpManaRecv);
        mana = Mathf.Max(Mathf.Min(mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMana), mana), 0);
        mProp.setAgeProp(xdRolePropSpc.enuXdRoleProp.rpMana, mana);
    }

    private void checkHealthManaMinMax() {
    }


    /// <summary>
    /// Plain subtraction, so penetration larger than defense returns a negative effective defense
    /// that damageFunc treats as a bonus.
    /// </summary>
    public static float penetrateFunc(float def,float ptra) {
        float ef = def - ptra; 
        return ef;
    }

    /// <summary>
    /// Defense is floored at 0 before penetration, so only penetration can make it negative. R
    /// grows with attacker level. For example, at level 10, R = 245, so attack 100 against defense
    /// 245 deals 100*245/490 = 50. Against effective defense -49 it deals 100*(245+49)/245 = 120.
    /// The result is never below 1.
    /// </summary>
    public static float damageFunc(float attack, float def,float ptra, float attackManLv) {
        if (def < 0)
            def = 0;
        def = penetrateFunc(def, ptra);
        float R = 14.5f * attackManLv + 100f;
        float damage = 0;
        if (def < 0)
        {
            damage = attack * ((R - def) / R);
        }
        else {
            damage = attack * (R / (R + def));
        }
        if (damage < 1)
            damage = 1;
        return damage;
    }

    /// <summary>
    /// A positive value scales damage by 500/(value+500), so 500 halves it. Zero or a negative
    /// value leaves attack unchanged, which is how callers passing 0 get only the floor of 1.
    /// </summary>
    public static float damageRealFunc(float attack, float realDefensePre) {
        float damage = attack;
        if (realDefensePre > 0) {
            damage *= 500f /(realDefensePre+500f);
        }
        if (damage < 1)
            damage = 1;
        return damage;
    }

    /// <summary>
    /// Uses the base, not final, rpDamageSort: above 1 means real, above 0 up to 1 means magic, and
    /// 0 or below means physical. For example, 1 picks magic and 1.5 picks real.
    /// </summary>
    public xdRolePropSpc.xdDamageInfo getDamage(xdBaseRoleLogic hitLgObj ,xdRolePropSpc.xdRoleProp recvProp = null) {
        float dmgSort = mProp.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDamageSort);
        if (dmgSort > 0)
        {
            if (dmgSort > 1)
            {
                return getRealDamage(hitLgObj, recvProp);
            }
            return getMagicDamage(hitLgObj, recvProp);
        }
        else {
            return getPhysiclDamage(hitLgObj, recvProp);
        }
       
    }

    /// <summary>
    /// 计算物理伤害
    /// </summary>
    public xdRolePropSpc.xdDamageInfo getPhysiclDamage(xdBaseRoleLogic hitLgObj ,xdRolePropSpc.xdRoleProp recvProp) {
        xdRolePropSpc.xdDamageInfo dmg;
        // The target's final dodge chance is compared with a uniform roll: a roll above it is a
        // hit, anything else a dodge, so 0.2 dodges about one attack in five and 1 or more dodges
        // every time.
        float dodgePre = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre);
        dmg.type = UnityEngine.Random.Range(0f, 1f) > dodgePre ? xdRolePropSpc.xdDamageTyp.noDamage : xdRolePropSpc.xdDamageTyp.dodge;
        if (dmg.type == xdRolePropSpc.xdDamageTyp.dodge)
        {
            dmg.damage = 0;
        }
        else {
            float attactLv = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpLevel);
            // With a snapshot, index 11 supplies attack; level, target defense and target dodge
            // are always read live.
            float attack = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack) : recvProp.propList[11]);
            //随机攻击量的浮动
            float attackRand = Mathf.Abs(attack);
            // Variance narrows as the size of attack grows. For example, attack 45 falls in the
            // under-50 band and becomes 41.85 to 48.15. Negative attack is banded by its absolute
            // value.
            if (attackRand < 20)
            {
                attack += attack * Random.Range(-0.2f, 0.2f);
            }
            else if (attackRand < 30)
            {
                attack += attack * Random.Range(-0.15f, 0.15f);
            }
            else if (attackRand < 40)
            {
                attack += attack * Random.Range(-0.1f, 0.1f);
            }
            else if (attackRand < 50)
            {
                attack += attack * Random.Range(-0.07f, 0.07f);
            }
            else {
                attack += attack * Random.Range(-0.05f, 0.05f);
            }
            float def = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDefense);//原防御值
            // The attacker's defense-specific percent, index 9 in a snapshot, is passed as
            // damageFunc's penetration and subtracted straight from the target's defense.
            float defcPre = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre):recvProp.propList[9]);//防御指定百分比
            dmg.damage = damageFunc(attack, def, defcPre, attactLv);
            float AttackDblHitPre = (float)( recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre) : recvProp.propList[15]);//暴击几率
            // A roll at or below the crit chance (index 15) crits. The multiplier (index 14)
            // applies after damageFunc's floor of 1, so a multiplier below 1 can push damage under
            // 1.
            if (UnityEngine.Random.Range(0f, 1f) > (AttackDblHitPre))
            {
                dmg.type = xdRolePropSpc.xdDamageTyp.normal;
            }
            else
            {
                dmg.type = xdRolePropSpc.xdDamageTyp.critical;
                dmg.damage *= (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre) : recvProp.propList[14]);
            }
        }
        // The type can end as dodge, normal or critical, while type2 keeps the damage category for
        // every outcome.
        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.normal;
        return dmg;
    }

    /// <summary>
    /// Same flow as the physical attack, but with the target's magic defense and the attacker's
    /// magic defense percent (snapshot index 10). A non-crit hit is typed magic, and the record is
    /// still tagged with the physical attack type.
    /// </summary>
    public xdRolePropSpc.xdDamageInfo getMagicDamage(xdBaseRoleLogic hitLgObj ,xdRolePropSpc.xdRoleProp recvProp) {
        xdRolePropSpc.xdDamageInfo dmg;
        float dodgePre = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre);
        dmg.type = UnityEngine.Random.Range(0f, 1f) > dodgePre ? xdRolePropSpc.xdDamageTyp.noDamage : xdRolePropSpc.xdDamageTyp.dodge;
        if (dmg.type == xdRolePropSpc.xdDamageTyp.dodge)
        {
            dmg.damage = 0;
        }
        else {
            float attactLv = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpLevel);
            float attack = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack):recvProp.propList[11]);
            //随机攻击量的浮动
            float attackRand = Mathf.Abs(attack);
            if (attackRand < 20)
            {
                attack += attack * Random.Range(-0.2f, 0.2f);
            }
            else if (attackRand < 30)
            {
                attack += attack * Random.Range(-0.15f, 0.15f);
            }
            else if (attackRand < 40)
            {
                attack += attack * Random.Range(-0.1f, 0.1f);
            }
            else if (attackRand < 50)
            {
                attack += attack * Random.Range(-0.07f, 0.07f);
            }
            else {
                attack += attack * Random.Range(-0.05f, 0.05f);
            }
            float def = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense);//原防御值
            float defcPre = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre):recvProp.propList[10]);//防御指定百分比
            dmg.damage = damageFunc(attack, def, defcPre, attactLv);
            float AttackDblHitPre = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre):recvProp.propList[15]);//暴击几率
            if (UnityEngine.Random.Range(0f, 1f) > (AttackDblHitPre))
            {
                dmg.type = xdRolePropSpc.xdDamageTyp.magic;
            }
            else
            {
                dmg.type = xdRolePropSpc.xdDamageTyp.critical;
                dmg.damage *= (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre) : recvProp.propList[14]);
            }
        }

        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.magic;
        return dmg;
    }

    /// <summary>
    /// Skips defense, penetration and level entirely. After dodge, variance and crit it only
    /// applies damageRealFunc with 0, which floors damage at 1.
    /// </summary>
    public xdRolePropSpc.xdDamageInfo getRealDamage(xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp) {
        xdRolePropSpc.xdDamageInfo dmg;
        float dodgePre = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDodgePre);
        dmg.type = UnityEngine.Random.Range(0f, 1f) > dodgePre ? xdRolePropSpc.xdDamageTyp.noDamage : xdRolePropSpc.xdDamageTyp.dodge;
        if (dmg.type == xdRolePropSpc.xdDamageTyp.dodge)
        {
            dmg.damage = 0;
        }
        else
        {
            float attack = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttack) : recvProp.propList[11]);
            //随机攻击量的浮动
            float attackRand = Mathf.Abs(attack);
            if (attackRand < 20)
            {
                attack += attack * Random.Range(-0.2f, 0.2f);
            }
            else if (attackRand < 30)
            {
                attack += attack * Random.Range(-0.15f, 0.15f);
            }
            else if (attackRand < 40)
            {
                attack += attack * Random.Range(-0.1f, 0.1f);
            }
            else if (attackRand < 50)
            {
                attack += attack * Random.Range(-0.07f, 0.07f);
            }
            else
            {
                attack += attack * Random.Range(-0.05f, 0.05f);
            }
            dmg.damage = damageRealFunc(attack ,0);
            float AttackDblHitPre = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblHitPre) : recvProp.propList[15]);//暴击几率
            if (UnityEngine.Random.Range(0f, 1f) > (AttackDblHitPre))
            {
                dmg.type = xdRolePropSpc.xdDamageTyp.real;
            }
            else
            {
                dmg.type = xdRolePropSpc.xdDamageTyp.critical;
                dmg.damage *= (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpAttackDblPre) : recvProp.propList[14]); 
            }
        }

        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.real;
        return dmg;
    }


    /// <summary>
    /// 技能 获取效果的伤害值
    /// 从技能中获取伤害
    /// </summary>
    public xdRolePropSpc.xdDamageInfo getSkillEffectDamage(xdSkillEffect skillEffect, xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp = null)
    {
        // The damage-sort stat read here plays no part in the dispatch below, which depends only
        // on the effect's type.
        float dmgSort = mProp.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpDamageSort);
        
        switch (skillEffect.effTplIf.effectType) {
            case shengXiaoType.set_magicDamage:
                return getSkillMagicDamage(skillEffect, hitLgObj ,recvProp);
            case shengXiaoType.set_realDamage:
                return getSkillRealDamage(skillEffect, hitLgObj, recvProp);
            case shengXiaoType.set_lifeRec:
                return getSkillCureDamage(skillEffect, hitLgObj, recvProp);
            case shengXiaoType.set_magicRec:
                return getSkillCureMagDamage(skillEffect, hitLgObj, recvProp);
            // A normal effect falls back to the basic physical attack, including dodge, variance
            // and crit. Any type not listed goes to the skill physical formula, which has none of
            // those.
            case shengXiaoType.set_normal:
                return getPhysiclDamage(hitLgObj, recvProp);
            default:
                return getSkillPhysiclDamage(skillEffect, hitLgObj, recvProp);

        }

    }

    /// <summary>
    /// Skill attack is the stat chosen by impact_type, used as a stat enum or as a snapshot index,
    /// times spellModifyValue plus lvlEffectValue. For example, stat 200 with modifier 1.2 and 30
    /// added gives 270. There is no dodge roll, variance or crit.
    /// </summary>
    private xdRolePropSpc.xdDamageInfo getSkillPhysiclDamage(xdSkillEffect skillEffect, xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp)
    {
        xdRolePropSpc.xdDamageInfo dmg;
        float attackModify = skillEffect.effTplIf.spellModifyValue;
        float attackOverValue = skillEffect.effTplIf.lvlEffectValue;
        float attack = (float)(recvProp == null ? mProp.getFinalProp((xdRolePropSpc.enuXdRoleProp)skillEffect.effTplIf.impact_type) : recvProp.propList[skillEffect.effTplIf.impact_type]);//原攻击值
        attack = attack * attackModify + attackOverValue;

        float attactLv = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpLevel);
        float def = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDefense);//原防御值
        float defcPre = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpDefenseSpPre):recvProp.propList[9]);//防御指定百分比

        float ptra = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpRealDefensePre);//穿透百分比
        // The defense formula runs first, then the attacker's rpRealDefensePre scales the result,
        // so both floors of 1 apply in turn.
        dmg.damage = damageRealFunc(damageFunc(attack, def, defcPre, attactLv),ptra);
        dmg.type = xdRolePropSpc.xdDamageTyp.normal;
        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.normal;
        return dmg;
    }

    /// <summary>
    /// Same as the skill physical formula, but against the target's magic defense with the magic
    /// defense percent (snapshot index 10), and tagged magic.
    /// </summary>
    private xdRolePropSpc.xdDamageInfo getSkillMagicDamage(xdSkillEffect skillEffect, xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp)
    {
        xdRolePropSpc.xdDamageInfo dmg;
        float attackModify = skillEffect.effTplIf.spellModifyValue;
        float attackOverValue = skillEffect.effTplIf.lvlEffectValue;
        float attack = (float)(recvProp == null ? mProp.getFinalProp((xdRolePropSpc.enuXdRoleProp)skillEffect.effTplIf.impact_type) : recvProp.propList[skillEffect.effTplIf.impact_type]);//原攻击值
        attack = attack * attackModify + attackOverValue;

        float attactLv = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpLevel);
        float def = hitLgObj.propIO.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefense);//原防御值
        float defcPre = (float)(recvProp == null ? mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpMagicDefenseSpPre) : recvProp.propList[10]);//防御指定百分比

        float ptra = mProp.getFinalProp(xdRolePropSpc.enuXdRoleProp.rpRealDefensePre);//穿透百分比
        dmg.damage = damageRealFunc(damageFunc(attack, def, defcPre, attactLv), ptra);
       
        dmg.type = xdRolePropSpc.xdDamageTyp.magic;
        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.magic;
        return dmg;
    }

    private xdRolePropSpc.xdDamageInfo getSkillRealDamage(xdSkillEffect skillEffect, xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp)
    {
        xdRolePropSpc.xdDamageInfo dmg;
        float attackModify = skillEffect.effTplIf.spellModifyValue;
        float attackOverValue = skillEffect.effTplIf.lvlEffectValue;
        float attack = (float)(recvProp == null ? mProp.getFinalProp((xdRolePropSpc.enuXdRoleProp)skillEffect.effTplIf.impact_type) : recvProp.propList[skillEffect.effTplIf.impact_type]);//原攻击值
        attack = attack * attackModify + attackOverValue;

        // Real skill damage ignores all defense; with 0 passed, damageRealFunc only enforces the
        // minimum of 1.
        dmg.damage = damageRealFunc(attack ,0);
        dmg.type = xdRolePropSpc.xdDamageTyp.real;
        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.real;
        return dmg;
    }

    /// <summary>
    /// The healing amount is the scaled stat with no defense and no floor of 1, so a negative
    /// result passes through unchanged. The caller tells it apart by the recovery type.
    /// </summary>
    private xdRolePropSpc.xdDamageInfo getSkillCureDamage(xdSkillEffect skillEffect, xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp)
    {
        xdRolePropSpc.xdDamageInfo dmg;
        float attackModify = skillEffect.effTplIf.spellModifyValue;
        float attackOverValue = skillEffect.effTplIf.lvlEffectValue;
        float attack = (float)(recvProp == null ? mProp.getFinalProp((xdRolePropSpc.enuXdRoleProp)skillEffect.effTplIf.impact_type) : recvProp.propList[skillEffect.effTplIf.impact_type]);//原攻击值
        attack = attack * attackModify + attackOverValue;

        dmg.damage = attack;
        dmg.type = xdRolePropSpc.xdDamageTyp.recovery;
        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.recovery;
        return dmg;
    }
    /// <summary>
    /// Always returns zero damage tagged with recoveryMagic as type2. None of its arguments are
    /// read.
    /// </summary>
    private xdRolePropSpc.xdDamageInfo getSkillCureMagDamage(xdSkillEffect skillEffect, xdBaseRoleLogic hitLgObj, xdRolePropSpc.xdRoleProp recvProp)
    {
        xdRolePropSpc.xdDamageInfo dmg;
        dmg.damage = 0;
        dmg.type = xdRolePropSpc.xdDamageTyp.magic;
        dmg.attackType = xdRolePropSpc.xdDamageAttackTyp.skill;
        dmg.type2 = xdRolePropSpc.xdDamageTyp.recoveryMagic;
        return dmg;
    }


}
