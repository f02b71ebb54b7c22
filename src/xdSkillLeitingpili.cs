/*
 * Thunder skill that strikes one target, either by projectile or instantly. initSkill hooks
 * effectLeizhong onto the direct-damage effects. That hook scales damage by stacks of buff 155 on
 * the victim and adds a flat bonus from the xdSkillbdLeitingzhishen module. skillShoot launches
 * shootAmmo when it is set and leaves the hit effects to onAmmoHit; without it, the effects land
 * at once. Both paths may add extra goSkillEff2 applications, depending on the template className
 * and the module's quality.
 */
using UnityEngine;

// 雷霆霹雳:
public class xdSkillLeitingpili : xdSkillBase
{
    public GameObject shootAmmo;
    public GameObject qishouFx0;
    public GameObject qishouFx1;
    public GameObject baofaFx0;
    public GameObject baofaFx1;
    public GameObject shandianFx;
    public GameObject beiJiZhongFx0;

    /// <summary>
    /// Projectile speed passed to the ammo manager.
    /// </summary>
    public float jianFeiSuDu = 10f;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillLeitingpili cpsk = (xdSkillLeitingpili)cpSkb;
        this.shootAmmo = cpsk.shootAmmo;
        this.qishouFx0 = cpsk.qishouFx0;
        this.qishouFx1 = cpsk.qishouFx1;
        this.baofaFx0 = cpsk.baofaFx0;
        this.baofaFx1 = cpsk.baofaFx1;
        this.shandianFx = cpsk.shandianFx;
        this.beiJiZhongFx0 = cpsk.beiJiZhongFx0;

        this.jianFeiSuDu = cpsk.jianFeiSuDu;
    }

    public override void initSkill()
    {
        // 雷种武器伤害增加
        xdSkillEffect kf = null;
        for (int i = 0; i < spell1EffList.Count; ++i)
        {
            kf = spell1EffList[i];
            if (kf.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                kf.func = effectLeizhong;
            }
        }
    }

    // 雷种效果:
    public xdRolePropSpc.xdDamageInfo effectLeizhong(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        xdBaseRoleBuffer bftmp;

        // 雷种追加增伤.
        for (int ir = 0; ir < hitWho.mBufferList.Count; ++ir)
        {
            bftmp = hitWho.mBufferList[ir];
            if (bftmp.buffTplBd.ID == 155 && bftmp.buffStackCount > 0)
            {
                // Each stack adds 7%, so 3 stacks turn 100 into 121. Only the first buff 155 that
                // has stacks counts.
                di.damage += di.damage * (bftmp.buffStackCount * 0.07f);
                break;
            }
        }

        // 雷神枝锤追加增伤.
        xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillbdLeitingzhishen");
        if (sktmp != null)
        {
            // The flat bonus is added after the percentage, so stacks do not scale it: level 3 at
            // quality 2 gives 5 + 4 + 20 = 29.
            di.damage += 5 + 2 * (sktmp.skTpl.lvl - 1) + 20 * (sktmp.skTpl.quality - 1);
        }
        return di;
    }

    public override void startSkill()
    {
        if (qishouFx0)
        {
            mRole.setHitFx(mRole, qishouFx0.name, 0);
        }

        if (qishouFx1)
        {
            mRole.setHitFx(mRole, qishouFx1.name, 1);
        }
    }

    public override void skillShoot()
    {
        if (baofaFx0)
        {
            mRole.setShootFx(mRole, baofaFx0.name, 0);
        }

        if (baofaFx1)
        {
            mRole.setHitFx( mRole, baofaFx1.name, 1);
        }

        // Dead, recycled or real-building targets get neither projectile nor strike, though the
        // release fx above have already played.
        if (mSkillTargetLg && !mSkillTargetLg.isRoleDead() && !mSkillTargetLg.mRecycleFlag && !mSkillTargetLg.isRealBuild())
        {
            if (shootAmmo != null)
            {
                xdRolePropSpc.xdDamageInfo di;
                di.damage = 0f;
                di.type2 = di.type = xdRolePropSpc.xdDamageTyp.none;
                di.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;
                // Effects wait for onAmmoHit, which checks the target again at impact.
                xdAmmo hw = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg, shootAmmo.name, null, jianFeiSuDu, di, onAmmoHit);
            }
            else
            {
                if (shandianFx)
                {
                    mSkillTargetLg.setHitFx(mSkillTargetLg, shandianFx.name, 0);
                }

                // 放技光效
                goSkillEff(mSkillTargetLg, beiJiZhongFx0);

                xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillZhicaidaji");
                if (sktmp != null)
                {
                    // With the xdSkillZhicaidaji module, a non-allied target and the caster each
                    // choose the other as target.
                    if (mSkillTargetLg.checkTargetRelative(mRole) != xdRolePropSpc.enuXdCampState.alliance)
                    {
                        mSkillTargetLg.chooseTarget(mRole.footMan);
                        mRole.chooseTarget( mSkillTargetLg.footMan);
                    }
                }

                sktmp = mRole.getModuleNameInAllSkill("xdSkillbdLeitingzhishen");
                // xdSkillLeitingpili gets one extra goSkillEff2 above quality 1.
                // xdSkillLeishenzhichui gets one above quality 3 and a second above 4, so quality
                // 5 adds two.
                if (sktmp != null && this.skTpl.className == "xdSkillLeitingpili" && sktmp.skTpl.quality > 1)
                {
                    goSkillEff2(mSkillTargetLg);
                }

                if (sktmp != null && this.skTpl.className == "xdSkillLeishenzhichui")
                {
                    if (sktmp.skTpl.quality > 3)
                    {
                        goSkillEff2(mSkillTargetLg);
                    }

                    if (sktmp.skTpl.quality > 4)
                    {
                        goSkillEff2(mSkillTargetLg);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when the projectile lands and applies the same fx, goSkillEff and
    /// xdSkillbdLeitingzhishen extras as the instant path, against the current mSkillTargetLg.
    /// </summary>
    void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        if (mSkillTargetLg == null || mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag || mSkillTargetLg.isRealBuild())
        {
            return;
        }

        if (shandianFx)
        {
            mSkillTargetLg.setHitFx(mSkillTargetLg, shandianFx.name, 0);
        }

        // 放技光效
        goSkillEff(mSkillTargetLg, beiJiZhongFx0);

        xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillbdLeitingzhishen");
        if ( sktmp != null && this.skTpl.className == "xdSkillLeitingpili" && sktmp.skTpl.quality > 1)
        {
            goSkillEff2(mSkillTargetLg);
        }

        if (sktmp != null && this.skTpl.className == "xdSkillLeishenzhichui")
        {
            if (sktmp.skTpl.quality > 3)
            {
                goSkillEff2(mSkillTargetLg);
            }

            if (sktmp.skTpl.quality > 4)
            {
                goSkillEff2(mSkillTargetLg);
            }
        }
    }
}
