/*
 * An auto-fired arrow skill. skillShoot sends a main arrow at mSkillTargetLg and extra arrows at
 * non-allied roles inside a fan pointing toward it, up to a quality-based total. onAmmoHit_san
 * applies the effects when each arrow arrives. The damage field of each arrow's damage info is
 * used as a flag: 1 marks an arrow from a multi-arrow volley, which rewrites spell1EffList[0]
 * before the effect runs. autoClickSkill keeps a looping fx on the caster while auto click is
 * open, and onDestorySelf closes it.
 */
using UnityEngine;
using xdRolePropSpc;

public class xdSkillFengliejian : xdSkillBase
{
    public GameObject shootAmmo;
    public GameObject autoOpenFx;
    public GameObject beijizhongFx;
    public xdMapZoneSpc.xdFx autoOpenInstFx;
    /// <summary>
    /// Number of arrows in the current volley; starts at 1 for the main arrow.
    /// </summary>
    int hitArrow = 0;
    public float jianfeisudu = 16;
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillFengliejian c = (xdSkillFengliejian)cpSkb;
        shootAmmo = c.shootAmmo;
        autoOpenFx = c.autoOpenFx;
        autoOpenInstFx = c.autoOpenInstFx;
        beijizhongFx = c.beijizhongFx;
        jianfeisudu = c.jianfeisudu;
    }
    public override void initSkill()
    {
        setAutoClickOpen(true);
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            xdSkillEffect eff = spell1EffList[i];
            if (eff.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                eff.func = effectShanghai;
            }
        }
        //有时候自动点击发射箭技能没有立刻实现,这样会出现浮动,这里给定调整优先级
        for (int i = 0; i < spell1EffList.Count; i++)
        {
            xdSkillEffect eff = spell1EffList[i];
            // Every effect gets hurtSort -12, not just the direct ones.
            eff.hurtSort = -12;
        }
    }
    public override void onDestorySelf()
    {
        if (autoOpenInstFx != null)
        {
            autoOpenInstFx.closeFx();
            autoOpenInstFx = null;
        }
    }
    /// <summary>
    /// Returns di untouched, so direct effects pass through the incoming damage unchanged.
    /// </summary>
    public xdDamageInfo effectShanghai(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdDamageInfo di)
    {
        return di;
    }

    void onAmmoHit_san(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        // An arrow whose target is gone applies nothing.
        if (!hitAmmo.targetLg)
        {
            return;
        }
        // Volley arrow: spell1EffList[0] becomes seasDamage with attack × damageT − attack, i.e.
        // attack × (damageT − 1). Example: attack 200, damageT 0.8 gives −40. The change remains
        // for later hits.
        if (hitAmmo.damageInfo.damage == 1)
        {
            float damageT = skillEffectRange[3] + skillEffectRange[4] * skTpl.quality;
            xdSkillEffect eff = spell1EffList[0];
            eff.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasDamage;
            eff.addSubOpParam1 = 0 - mRole.propIO.getBaseProp(enuXdRoleProp.rpAttack) + mRole.propIO.getBaseProp(enuXdRoleProp.rpAttack) * damageT;
        }

        //命中敌人,满足条件,敌人属性改变
        goSkillEff(hitAmmo.targetLg, beijizhongFx);
    }
    //下面的skill的函数,自动触发,属于cssend
    public override void autoClickSkill()
    {
        if (autoOpenFx)
        {
            if (mAutoClickOpen)
            {
                if (autoOpenInstFx != null)
                {
                    autoOpenInstFx.closeFx();
                }
                // Any previous instance is closed first, so only one looping fx is held;
                // setLoopPlay(-1) is passed to keep it repeating.
                autoOpenInstFx = mRole.setHitFx(mRole, autoOpenFx.name, 4);
                autoOpenInstFx.setLoopPlay(-1);
            }
            else
            {
                if (autoOpenInstFx != null)
                {
                    autoOpenInstFx.closeFx();
                }
                autoOpenInstFx = null;
            }
        }

    }
    //下面的skill的函数,不自动触发,属于cssend
    public override void skillShoot()
    {
        if (!mSkillTargetLg)
        {
            return;
        }
        float damageT = skillEffectRange[3] + skillEffectRange[4] * skTpl.quality;
        hitArrow = 1;
        //CSSHOOT 开始下面的判断
        //计算直线方向
        Vector3 xileDir = mSkillTargetLg.footMan.transform.position - mRole.footMan.transform.position;
        xileDir.y = 0;
        xileDir.Normalize();

        // Total arrow cap. Example: ranges 2 and 0.5 with quality 3 give (int)3.5 = 3, plus 1 with
        // xdSkillbdShefameiying above quality 2. The loop stops when hitArrow reaches the cap, so
        // 3 extra arrows at most.
        int angCount = (int)(skillEffectRange[1] + skillEffectRange[2] * skTpl.quality);
        xdSkillBase thisSkill = mRole.getModuleNameInAllSkill("xdSkillbdShefameiying");
        if (thisSkill != null && thisSkill.skTpl.quality > 2)
        {
            angCount += 1;
        }
        // The fan radius is half of skillEffectRange[0], its angle comes from skillClickRange, and
        // its direction was flattened to the ground plane above.
        float rBanjing = skillEffectRange[0] * 0.5f;
        float angJie = skillClickRange;
        //搜索目标
        xdMapZoneSpc.zoneObjectTyp zTy;
        for (int i = 0; i < sceneZoneManager.inst.zoneRBObjList.Count; i++)
        {
            if (hitArrow >= angCount) break;
            zTy = sceneZoneManager.inst.zoneRBObjList[i];
            xdBaseRoleLogic lgTar = zTy.ftLg as xdBaseRoleLogic;
            enuXdCampState campRel = mRole.checkTargetRelative(lgTar);
            if (!lgTar || lgTar.isRoleDead() || lgTar.isRealBuild() || lgTar.mRecycleFlag || campRel == enuXdCampState.alliance) continue;
            // The main target is excluded here so it only receives the final arrow.
            if (zTy == mRole.selfInZone || zTy == mSkillTargetLg.selfInZone) continue;
            if (goSkillEffFan0(lgTar, mRole, lgTar.footMan.transform.position, xileDir, angJie, rBanjing))
            {
                xdDamageInfo damageInfo2 = mRole.mRoleBehaviorLg.inner.getDamage(lgTar);
                // Marks this as a volley arrow for onAmmoHit_san.
                damageInfo2.damage = 1;
                xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, lgTar, shootAmmo.name, null, jianfeisudu, damageInfo2, onAmmoHit_san); //执行命中扣血
                ++hitArrow;
            }
        }
        xdDamageInfo damageInfo = mRole.mRoleBehaviorLg.inner.getDamage(mSkillTargetLg);
        // The main arrow is flagged only if at least one extra arrow was fired; a lone arrow keeps
        // the unmodified effect.
        if (hitArrow > 1)
        {
            damageInfo.damage = 1;
        }
        else
        {
            damageInfo.damage = 0;
        }
        xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, mSkillTargetLg, shootAmmo.name, null, jianfeisudu, damageInfo, onAmmoHit_san);
    }

}
