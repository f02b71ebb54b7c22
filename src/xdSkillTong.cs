/*
 * Applies one of two spell effects to a single target, chosen by that target's relation to the
 * caster. A missing or invalid target is replaced by the caster inside mSkillTargetLg. Allied
 * targets get the first spell's effects and all others the second's. Each path plays beijizhong1Fx
 * when its effect succeeds.
 */
using UnityEngine;

public class xdSkillTong : xdSkillBase
{
    /// <summary>
    /// 释放者身上的爆发点特效
    /// </summary>
    public GameObject baofadian0Fx;
    /// <summary>
    /// 目标被击中的特效
    /// </summary>
    public GameObject beijizhong0Fx;
    /// <summary>
    /// 目标被击中的第二特效
    /// </summary>
    public GameObject beijizhong1Fx;
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillTong cpSkh = (xdSkillTong)cpSkb;
        baofadian0Fx = cpSkh.baofadian0Fx;
        beijizhong0Fx = cpSkh.beijizhong0Fx;
        beijizhong1Fx = cpSkh.beijizhong1Fx;

        setIsShootFaceTarget(false);
    }
    public override void startSkill()
    {
    }

    public override void skillShoot()
    {
        if (baofadian0Fx != null)
        {
            mRole.setShootFx(mRole, baofadian0Fx.name, 0);
        }

        // This overwrites the mSkillTargetLg field itself, so every later read in this cast sees
        // the caster.
        if (mSkillTargetLg == null || (mSkillTargetLg != null && (mSkillTargetLg.isRoleDead() || mSkillTargetLg.isRealBuild() || mSkillTargetLg.mRecycleFlag)))
        {
            mSkillTargetLg = mRole;
        }

        xdRolePropSpc.enuXdCampState re = mRole.checkTargetRelative(mSkillTargetLg);

        if (re == xdRolePropSpc.enuXdCampState.alliance)
        {
            bool beene = goSkillEff(mSkillTargetLg, beijizhong0Fx, null);

            if (beene)
            {
                if (beijizhong1Fx != null)
                {
                    mRole.setHitFx(mSkillTargetLg, beijizhong1Fx.name, 0);
                }
            }
        }
        else
        {
            // Non-allied targets use the second spell's effects; both paths pass beijizhong0Fx
            // into the call.
            bool beene = goSkillEff2(mSkillTargetLg, beijizhong0Fx, null);

            if (beene)
            {
                if (beijizhong1Fx != null)
                {
                    mRole.setHitFx(mSkillTargetLg, beijizhong1Fx.name, 0);
                }
            }
        }
    }
}
