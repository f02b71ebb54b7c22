/*
 * Hits the skill target at once and again after a delay, with a damage hook that grows as the
 * victim loses health. skillShoot applies the first spell's effects, sets the delay, switches on
 * the per-frame update and registers funcByPrevDead on the target's pre-death list. If the target
 * dies first, that callback moves the role from hitTarget to hitTargetBack, so the second hit is
 * skipped while the reference stays for unregistering. initSkill points every direct-type effect
 * of the second spell at effectLiandao.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillSiwangliandao : xdSkillBase
{
    /// <summary>
    /// 爆发特效
    /// </summary>
    public GameObject baofaFx;
    /// <summary>
    /// 被击中的技能特效
    /// </summary>
    public GameObject beijizhongFx;

    /// <summary>
    /// 第二击的技能特效
    /// </summary>
    public GameObject beijizhong2Fx;

    /// <summary>
    /// 第二击命中后的附加特效
    /// </summary>
    public GameObject beijizhong2_1Fx;

    /// <summary>
    /// Seconds left before the second hit, counted down in skillShootExUpdate.
    /// </summary>
    private float goInSecondHitAge;
    //temp data
    private xdBaseRoleLogic hitTarget;
    private xdBaseRoleLogic hitTargetBack;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillSiwangliandao cpSkh = (xdSkillSiwangliandao)cpSkb;
        baofaFx = cpSkh.baofaFx;
        beijizhongFx = cpSkh.beijizhongFx;
        beijizhong2Fx = cpSkh.beijizhong2Fx;
        beijizhong2_1Fx = cpSkh.beijizhong2_1Fx;
    }

    public override void initSkill()
    {
        for (int i = 0; i < spell2EffList.Count; ++i)
        {
            xdSkillEffect sEff = spell2EffList[i];
            if (sEff.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                sEff.func = new xdSkillEffect.funcEffectByHurt(this.effectLiandao);
            }
        }
    }

    public override void startSkill()
    {
    }

    public override void skillShoot()
    {
        if (baofaFx != null)
        {
            mRole.setHitFx(mRole, baofaFx.name, 0);
        }

        if (mSkillTargetLg == null || (mSkillTargetLg.isRoleDead()) || mSkillTargetLg.mRecycleFlag || mSkillTargetLg.isRealBuild())
        {
            return;
        }

        bool ene = goSkillEff(mSkillTargetLg, beijizhongFx, null);
        // Example: skillEffectRange values 0.5 and 0.1 at quality 3 give a 0.8 second delay.
        goInSecondHitAge = skillEffectRange[0] + skillEffectRange[1] * skTpl.quality;
        setIsSkillShootExUpdate(true);
        // The callback is removed again in skillShootExUpdate, through hitTarget or else
        // hitTargetBack.
        mSkillTargetLg.nXzFuncByPrevDeadList.Add(funcByPrevDead);

        hitTarget = mSkillTargetLg;
        hitTargetBack = null;
    }

    bool funcByPrevDead(xdBaseRoleLogic whoDead, bool nowBesureDead)
    {
        // Returns the flag it was given unchanged. Its only other work is to retire hitTarget so
        // the delayed hit skips this role.
        hitTargetBack = hitTarget;
        hitTarget = null;
        return nowBesureDead;
    }

    public override void skillShootExUpdate()
    {
        goInSecondHitAge -= Time.deltaTime;
        if (goInSecondHitAge <= 0)
        {
            setIsSkillShootExUpdate(false);
            if (hitTarget != null)
            {
                // The delayed hit runs only if the target did not reach its pre-death callback;
                // beijizhong2_1Fx follows only when this effect succeeds.
                bool ene = goSkillEff2Count(hitTarget, beijizhong2Fx, null, 0, 1);
                if (ene)
                {
                    if (beijizhong2_1Fx && hitTarget)
                    {
                        hitTarget.setHitFx(hitTarget, beijizhong2_1Fx.name, 0);
                    }
                }

                xdSkillBase sclass = mRole.getModuleNameInAllSkill("xdSkillbdSiwangqixi");
                if (sclass != null)
                {
                    // The extra call with 1 and 2 runs only when the caster has
                    // xdSkillbdSiwangqixi above quality 4.
                    if (sclass.skTpl.quality > 4)
                    {
                        goSkillEff2Count(hitTarget, null, null, 1,2);
                    }
                }
            }

            // The callback is removed through whichever reference still holds the role, and that
            // reference is then cleared.
            if (hitTarget)
            {
                hitTarget.nXzFuncByPrevDeadList.Remove(funcByPrevDead);
                hitTarget = null;
            }
            else if (hitTargetBack)
            {
                hitTargetBack.nXzFuncByPrevDeadList.Remove(funcByPrevDead);
                hitTargetBack = null;
            }
        }
    }

    public xdRolePropSpc.xdDamageInfo effectLiandao(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        double fullV = hitWho.propIO.getFinalHealthProp();
        double curV = hitWho.propIO.getAgeHealthProp();
        // Damage is multiplied by the missing-health fraction after the current-to-full ratio is
        // clamped to 0..1. Full 1000 and current 250 give 1 - 0.25 = 0.75, and a victim at full
        // health takes zero from this effect.
        float maxRate = (float)(curV / fullV);
        if (maxRate > 1f) maxRate = 1f;
        if (maxRate < 0) maxRate = 0;
        maxRate = 1f - maxRate;

        di.damage = di.damage * maxRate;
        return di;
    }

    public override void cancelSkill()
    {
    }
}
