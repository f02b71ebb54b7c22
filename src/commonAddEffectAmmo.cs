/*
 * Either fires an ammo from the caster at the selected target and applies the skill's effects when
 * it hits, or, with noShootAttack set, applies them at once. Both paths run the same passive-skill
 * checks, which adjust spell1EffList or add goSkillEff2, before calling goSkillEffBringBreak.
 * initSkill turns on auto-click open. autoClickSkill keeps a looping effect on the caster while
 * that mode is on, and onDestorySelf releases it.
 */
using UnityEngine;
using SimpleJson;
using xdSkill;

/// <summary>
/// 增加整个伤害的技能。
/// </summary>
public class commonAddEffectAmmo : xdSkillBase
{
    /// <summary>
    /// Its name selects the projectile passed to the ammo manager, and it is used only when
    /// noShootAttack is false.
    /// </summary>
    public GameObject shootAmmo;
    public GameObject qishouFx;
    public GameObject qishou2Fx;

    public GameObject baofadianFx;
    public GameObject baofadian2Fx;
    public GameObject autoOpenFx;
    public GameObject beijizhongFx;
    /// <summary>
    /// Speed handed to giveMeAmmoHitEnemy, defaulting to 10.
    /// </summary>
    public float jianFeiSuDu = 10;
    /// <summary>
    /// Copied onto the created ammo's arcFlyHeightSpeed.
    /// </summary>
    public float jianFeiHuDu;
    public bool noShootAttack;

    /// <summary>
    /// Held so the looping effect can be closed when the mode turns off or the skill is destroyed.
    /// </summary>
    private xdMapZoneSpc.xdFx autoOpenInstFx;

    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        commonAddEffectAmmo scSkb = (commonAddEffectAmmo)cpSkb;
        this.shootAmmo = scSkb.shootAmmo;
        qishouFx = scSkb.qishouFx;
        qishou2Fx = scSkb.qishou2Fx;

        baofadianFx = scSkb.baofadianFx;
        baofadian2Fx = scSkb.baofadian2Fx;
        beijizhongFx = scSkb.beijizhongFx;
        autoOpenFx = scSkb.autoOpenFx;
        noShootAttack = scSkb.noShootAttack;
        jianFeiSuDu = scSkb.jianFeiSuDu;
        jianFeiHuDu = scSkb.jianFeiHuDu;
    }

    public override void initSkill()
    {
        setAutoClickOpen(true);

        // Only these two classNames give every effect a hurtSort of -12.
        if (skTpl.className == "xdSkillHuoyanjian" || skTpl.className == "xdSkillShuangdongjian")
        {
            for (int i = 0; i < spell1EffList.Count; ++i)
            {
                xdSkillEffect skEff = spell1EffList[i];
                skEff.hurtSort = -12;
            }
        }
    }

    public override void onDestorySelf()
    {
        // Closing and clearing the handle here keeps the looping effect from outliving the skill.
        if (autoOpenInstFx != null)
        {
            autoOpenInstFx.closeFx();
            autoOpenInstFx = null;
        }
    }

    public override void startSkill()
    {
        //玩家身上的特效设置下去。
        if (qishouFx)
            mRole.setHitFx(mRole, qishouFx.name, 1);
        if (qishou2Fx)
            mRole.setShootFx(mRole, qishou2Fx.name, 0);
    }

    public override void autoClickSkill()
    {
        if (autoOpenFx)
        {
            if (mAutoClickOpen)
            {
                // An earlier instance is closed first, so repeated calls while the mode is on
                // leave only one loop.
                if (autoOpenInstFx != null)
                {
                    autoOpenInstFx.closeFx();
                    autoOpenInstFx = null;
                }
                autoOpenInstFx = mRole.setHitFx(mRole, autoOpenFx.name, 4);
                autoOpenInstFx.setLoopPlay(-1);
            }
            else
            {
                autoOpenInstFx.closeFx();
                autoOpenInstFx = null;
            }
        }
    }

    public override void skillShoot()
    {
        if (baofadianFx)
        {
            mRole.setHitFx(mRole, baofadianFx.name, 0);
        }

        if (baofadian2Fx)
        {
            mRole.setShootFx(mRole, baofadian2Fx.name, 0);
        }

        // For a missing, dead, recycled or real-building target neither a projectile nor an
        // immediate effect is produced, though the caster effects above have already played.
        if (mSkillTargetLg && mSkillTargetLg.isRoleDead() == false && mSkillTargetLg.mRecycleFlag == false
                    && mSkillTargetLg.isRealBuild() == false)
        {
            if (noShootAttack == false)
            {
                // The damage info sent with the ammo carries 0 physical damage; the skill's
                // effects are applied in onAmmoHit instead.
                xdRolePropSpc.xdDamageInfo di;
                di.damage = 0;
                di.type2 = di.type = xdRolePropSpc.xdDamageTyp.physical;
                di.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
                // The target at fire time is captured because mSkillTargetLg may point at another
                // role by the time the ammo lands.
                var firedAt = mSkillTargetLg;
                xdAmmo theAmmo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg, shootAmmo.name, null, jianFeiSuDu, di,
                    (a, w, p) =>
                    {
                        // The captured target is swapped into mSkillTargetLg only for the duration
                        // of onAmmoHit, and the newer selection is restored in finally. This way
                        // each shot applies to its own target, even if onAmmoHit throws.
                        var curTarget = mSkillTargetLg;
                        mSkillTargetLg = firedAt;
                        try { onAmmoHit(a, w, p); }
                        finally { mSkillTargetLg = curTarget; }
                    });
                theAmmo.arcFlyHeightSpeed = jianFeiHuDu;
            }
            else
            {
                xdSkillBase asfx = mRole.getModuleNameInAllSkill("xdSkillbdKuangre");
                // On this immediate path quality above 0 is enough, while onAmmoHit needs quality
                // above 1.
                if (asfx != null && skTpl.className == "xdSkillHuoyanjian" && asfx.skTpl.quality > 0)
                {
                    goSkillEff2(mSkillTargetLg, null, null);
                }

                asfx = mRole.getModuleNameInAllSkill("xdSkillbdSiwangqixi");
                if (asfx != null && skTpl.className == "xdSkillAnyingjian")
                {
                    xdSkillEffect skfct = spell1EffList[0];
                    // The parameter is reset to 0 on every cast, and the later check overrides the
                    // earlier one. For example, lvlEffectValue 100 plus base magic attack 50 gives
                    // 150 × 0.07 = 10.5 at quality 2, and 150 × 0.14 = 21 at quality 3 or more.
                    skfct.addSubOpParam1 = 0;
                    if (asfx.skTpl.quality > 1)
                    {
                        skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
                        skfct.addSubOpParam1 = (skfct.effTplIf.lvlEffectValue + mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack)) * 0.07f;
                    }
                    if (asfx.skTpl.quality > 2)
                    {
                        skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
                        skfct.addSubOpParam1 = (skfct.effTplIf.lvlEffectValue + mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack)) * 0.14f;
                    }
                }

                // Both paths use goSkillEffBringBreak rather than goSkillEff, and its result is
                // not used.
                bool bBaoji = goSkillEffBringBreak(mSkillTargetLg, beijizhongFx, null);
            }
        }
    }

    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        // The target is checked again on hit, because its state may have changed while the ammo
        // was flying.
        if (mSkillTargetLg == null || mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag || mSkillTargetLg.isRealBuild())
        {
            return;
        }
        xdSkillBase asfx = mRole.getModuleNameInAllSkill("xdSkillbdKuangre");
        if (asfx != null && skTpl.className == "xdSkillHuoyanjian" && asfx.skTpl.quality > 1)
        {
            goSkillEff2(mSkillTargetLg, null, null);
        }

        asfx = mRole.getModuleNameInAllSkill("xdSkillbdSiwangqixi");
        if (asfx != null && skTpl.className == "xdSkillAnyingjian")
        {
            xdSkillEffect skfct = spell1EffList[0];
            skfct.addSubOpParam1 = 0;
            if (asfx.skTpl.quality > 1)
            {
                skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
                skfct.addSubOpParam1 = (skfct.effTplIf.lvlEffectValue + mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack)) * 0.07f;
            }
            if (asfx.skTpl.quality > 2)
            {
                skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
                skfct.addSubOpParam1 = (skfct.effTplIf.lvlEffectValue + mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack)) * 0.14f;
            }
        }

        bool bBaoji = goSkillEffBringBreak(mSkillTargetLg, beijizhongFx, null);
    }
}
