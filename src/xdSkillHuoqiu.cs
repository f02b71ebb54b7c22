/*
 * Projectile skill shared by several templates: the code checks className for xdSkillHuoqiu,
 * xdSkillLonghuozhu and xdSkillYanbaoshu. startSkill plays the wind-up fx. skillShoot plays the
 * release fx and, when there is both a target and an ammo prefab, launches a projectile whose hit
 * calls onAmmoHit. onAmmoHit applies the main effect to the current target and adjusts effect
 * entries according to owned passive modules. It may then add a second effect and can splash
 * nearby roles. With no target or no ammo prefab, nothing is hit.
 */
using UnityEngine;

// 火球: good
public class xdSkillHuoqiu : xdSkillBase
{
    public GameObject shootAmmo;
    public GameObject qishou1Fx;
    public GameObject qishou2Fx;
    public GameObject qishou3Fx;
    public GameObject baofadian1Fx;
    public GameObject baofadian2Fx;
    public GameObject beiJiZhongFx1;
    /// <summary>
    /// When true, each hit also applies goSkillEff2 to other roles within skillEffectRange[0] of
    /// the target.
    /// </summary>
    public bool jianshezhouwei = false;

    /// <summary>
    /// Projectile speed handed to giveMeAmmoHitEnemy; onCopyData copies it along with the splash
    /// flag.
    /// </summary>
    public float jianFeiSuDu =10f;
    xdAmmo.notifyAmmoHitMeHandle funcNAHitMe = null;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillHuoqiu cpsk = (xdSkillHuoqiu)cpSkb;
        this.shootAmmo = cpsk.shootAmmo;
        this.qishou1Fx = cpsk.qishou1Fx;
        this.qishou2Fx = cpsk.qishou2Fx;
        this.qishou3Fx = cpsk.qishou3Fx;
        this.baofadian1Fx = cpsk.baofadian1Fx;
        this.baofadian2Fx = cpsk.baofadian2Fx;
        this.beiJiZhongFx1 = cpsk.beiJiZhongFx1;

        this.jianFeiSuDu = cpsk.jianFeiSuDu;
        this.jianshezhouwei = cpsk.jianshezhouwei;
    }

    // 发动技能:
    public override void startSkill()
    {

        if (qishou1Fx)
        {
            mRole.setHitFx(mRole, qishou1Fx.name, 0);
        }
        if (qishou2Fx)
        {
            mRole.setHitFx(mRole, qishou2Fx.name, 1);
        }
        if (qishou3Fx)
        {
            mRole.setShootFx( mRole, qishou3Fx.name, 0);
        }
    }

    // 技能出现效果.
    public override void skillShoot()
    {
        if (baofadian1Fx)
        {
            mRole.setShootFx(mRole, baofadian1Fx.name, 0);
        }

        if (baofadian2Fx)
        {
            mRole.setHitFxNoBind(mRole, baofadian2Fx.name, 0);
        }

        if (mSkillTargetLg && shootAmmo != null)
        {
            // The projectile carries an empty, zero-damage info; the actual harm comes from the
            // skill effects applied in onAmmoHit.
            xdRolePropSpc.xdDamageInfo di = new xdRolePropSpc.xdDamageInfo();
            di.damage = 0f;
            di.type2 = di.type = xdRolePropSpc.xdDamageTyp.none;
            di.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;

            funcNAHitMe = onAmmoHit;
            xdAmmo hw = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg, shootAmmo.name, null, jianFeiSuDu, di, funcNAHitMe);
        }
    }

    void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        // Reads mSkillTargetLg when the projectile lands, not when it was fired; if that target
        // has died or is being recycled, the hit does nothing.
        if (mSkillTargetLg == null || mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag)
        {
            return;
        }
        // 火焰血咒
        xdSkillBase sktmp = mRole.getModuleNameInAllSkill("xdSkillbdXuezhou");
        if ( sktmp != null && this.skTpl.className == "xdSkillHuoqiu" && sktmp.skTpl.quality > 1)
        {
            // Needs at least two entries in spell1EffList. The change stays on the effect object
            // for later hits, since nothing here resets it.
            xdSkillEffect xkf = this.spell1EffList[1];
            xkf.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
            xkf.addSubOpParam1 = 1f;
        }
        // 火焰毒灼
        sktmp = mRole.getModuleNameInAllSkill("xdSkillbdLongzuxuetong");
        if (sktmp != null && this.skTpl.className == "xdSkillLonghuozhu" && sktmp.skTpl.quality > 4)
        {
            xdSkillEffect xkf = this.spell1EffList[0];
            xkf.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
            // Example: lvlEffectValue 50 and base magic attack 200 give (50 + 200) * 0.04 = 10.
            xkf.addSubOpParam1 = (xkf.effTplIf.lvlEffectValue + mRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpMagicAttack)) * 0.04f;
        }

        // 放技光效
        goSkillEff(mSkillTargetLg, beiJiZhongFx1);
        // 炎爆术有概率造成1次火焰树效果
        if (this.skTpl.className == "xdSkillYanbaoshu")
        {
            // Float Random.Range can return either bound, so the extra effect fires for any value
            // in [0, 0.5], about half the time.
            float skrf = Random.Range(0f, 1f);
            if (skrf <= 0.5f)
            {
                goSkillEff2(mSkillTargetLg);
            }
        }

        if (jianshezhouwei)
        {
            Vector3 oldPos = mSkillTargetLg.footMan.transform.position;
            float radus = skillEffectRange[0];

            lgList.Clear();
            for (int ix = 0; ix < sceneZoneManager.inst.zoneRBObjList.Count; ++ix)
            {
                xdMapZoneSpc.zoneObjectTyp zoneob = sceneZoneManager.inst.zoneRBObjList[ix];
                xdBaseRoleLogic otherro = (xdBaseRoleLogic)zoneob.ftLg;
                // The primary target is skipped because it has already taken goSkillEff above.
                if (!otherro || otherro.isRoleDead() || otherro.mRecycleFlag || otherro.isRealBuild() || zoneob == mRole.selfInZone || mSkillTargetLg == otherro)
                {
                    continue;
                }

                if (isInCycle(otherro, oldPos, radus))
                {
                    //看对方是否满足技能效果要求.
                    if (goSkillConfirmEffectRelative2(otherro))
                    {
                        lgList.Add(otherro);
                    }
                }
            }

            mSkillNeighbourCount = lgList.Count;

            for (int ics = 0; ics < lgList.Count; ++ics)
            {
                xdBaseRoleLogic otherro = lgList[ics];
                if (otherro != null)
                {
                    goSkillEff2(otherro, beiJiZhongFx1);
                }
            }
        }
    }

    // 取消技能.
    public override void cancelSkill()
    {
    }
}
