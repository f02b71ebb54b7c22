/*
 * Applies the skill's effects at shoot time to the selected target, or to the caster when
 * effectSelf is set, after playing the configured effects on the caster. Before the main
 * goSkillEff call it looks up other skills the caster owns by module name. When this skill's
 * className and that skill's quality both match, it rewrites entries of spell1EffList or adds a
 * goSkillEff2 call. Nothing in this class undoes those rewrites, so they stay on the effect list
 * for later casts.
 */
using UnityEngine;
using SimpleJson;
using xdSkill;

/// <summary>
/// 增加整个伤害的技能。
/// </summary>
public class commonAddEffect : xdSkillBase
{
    public GameObject qishouFx;
    public GameObject qishou2Fx;

    public GameObject baofadianFx;
    public GameObject baofadian2Fx;
    public GameObject baofadian3Fx;
    public GameObject beijizhongFx;
    public GameObject beijizhongFx2;
    /// <summary>
    /// When true, skillShoot skips the target checks and applies the main effects to mRole.
    /// </summary>
    public bool effectSelf;
    /// <summary>
    /// Read only on the target path: after the effects land, a target still alive and not recycled
    /// clears its own choice.
    /// </summary>
    public bool clearChooseTarget;

    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        commonAddEffect scSkb = (commonAddEffect)cpSkb;
        qishouFx = scSkb.qishouFx;
        qishou2Fx = scSkb.qishou2Fx;

        baofadianFx = scSkb.baofadianFx;
        baofadian2Fx = scSkb.baofadian2Fx;
        baofadian3Fx = scSkb.baofadian3Fx;
        beijizhongFx = scSkb.beijizhongFx;
        beijizhongFx2 = scSkb.beijizhongFx2;

        effectSelf = scSkb.effectSelf;
        clearChooseTarget = scSkb.clearChooseTarget;
    }

    public override void initSkill()
    {
        // Only this className sets auto-click open and gives every effect in spell1EffList a
        // hurtSort of -12. For any other className initSkill changes nothing.
        if (skTpl.className == "xdSkillShuangdongzhiren")
        {
            setAutoClickOpen(true);

            for (int i = 0; i < spell1EffList.Count; ++i)
            {
                xdSkillEffect skEff = spell1EffList[i];
                skEff.hurtSort = -12;
            }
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

    public override void skillShoot()
    {
        if (!effectSelf)
        {
            // All of the effects and passive tweaks below are skipped when the target is missing,
            // dead, recycled or a real building.
            if (mSkillTargetLg && mSkillTargetLg.isRoleDead() == false && mSkillTargetLg.mRecycleFlag == false
                        && mSkillTargetLg.isRealBuild() == false)
            {
                if (baofadianFx)
                {
                    mRole.setHitFxNoBind(mRole, baofadianFx.name, 0);
                }

                if (baofadian3Fx)
                {
                    mRole.setHitFx(mRole, baofadian3Fx.name, 0);
                }

                if (baofadian2Fx)
                {
                    mRole.setShootFx(mRole, baofadian2Fx.name, 0);
                }

                xdSkillBase asfx = mRole.getModuleNameInAllSkill("xdSkillbdHuihuangguanghuan");
                // Indexing spell1EffList[1] needs at least two effects in the list. The tweak
                // switches that effect to seasAddBuffTime with parameter 1.
                if (asfx != null && skTpl.className == "xdSkillbingfenjinzhi" && asfx.skTpl.quality > 1)
                {
                    xdSkillEffect skfct = spell1EffList[1];
                    skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                    skfct.addSubOpParam1 = 1;
                }

                asfx = mRole.getModuleNameInAllSkill("xdSkillbdWangshiaishang");
                // The quality must exceed 3, that is 4 or more, for the extra goSkillEff2 on the
                // target.
                if (asfx != null && skTpl.className == "xdSkillShuangdongzhiren" && asfx.skTpl.quality > 3)
                {
                    goSkillEff2(mSkillTargetLg, null, null);
                }

                asfx = mRole.getModuleNameInAllSkill("xdSkillbdLongzuxuetong");
                // Same rewrite of the second effect as above, but with parameter 0.5, and it needs
                // quality 4 or more.
                if (asfx != null && skTpl.className == "xdSkillDunji" && asfx.skTpl.quality > 3)
                {
                    xdSkillEffect skfct = spell1EffList[1];
                    skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                    skfct.addSubOpParam1 = 0.5f;
                }

                bool bBaoji = goSkillEff(mSkillTargetLg, beijizhongFx, null);
                if (bBaoji && beijizhongFx2)
                {
                    mRole.setHitFx(mSkillTargetLg, beijizhongFx2.name, 0);
                }
                // Rechecked after goSkillEff, so clearRoleChooseSelf runs only on a target that is
                // still alive and not recycled at this point.
                if (clearChooseTarget && mSkillTargetLg.isRoleDead() == false && mSkillTargetLg.mRecycleFlag == false)
                {
                    mSkillTargetLg.clearRoleChooseSelf();
                }

                // For this className the caster and the target are each made to choose the other,
                // through the other's footMan.
                if (skTpl.className == "xdSkillAnyingsha")
                {
                    mSkillTargetLg.chooseTarget(mRole.footMan);
                    mRole.chooseTarget(mSkillTargetLg.footMan);
                }
            }
        }
        else
        {
            // On the self path no validity check is made before the effects play.
            if (baofadianFx)
            {
                mRole.setHitFxNoBind(mRole, baofadianFx.name, 0);
            }

            if (baofadian3Fx)
            {
                mRole.setHitFx(mRole, baofadian3Fx.name, 0);
            }

            if (baofadian2Fx)
            {
                mRole.setShootFx(mRole, baofadian2Fx.name, 0);
            }

            xdSkillBase asfx = mRole.getModuleNameInAllSkill("xdSkillbdKuangre");
            if (asfx != null && skTpl.className == "xdSkillSao")
            {
                xdSkillEffect skfct = spell1EffList[0];
                // The two quality checks run in order, so the later one wins: quality 4 gives
                // parameter 1, and quality 5 or more ends at 2.
                if (asfx.skTpl.quality > 3)
                {
                    skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                    skfct.addSubOpParam1 = 1;
                }
                if (asfx.skTpl.quality > 4)
                {
                    skfct.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddBuffTime;
                    skfct.addSubOpParam1 = 2;
                }
            }

            bool bBaoji = goSkillEff(mRole, beijizhongFx, null);
            if (bBaoji && beijizhongFx2)
            {
                mRole.setHitFx(mRole, beijizhongFx2.name, 0);
            }

            asfx = mRole.getModuleNameInAllSkill("xdSkillbdXuezhou");
            // Unlike the main effect on this path, this extra effect goes to mSkillTargetLg rather
            // than to the caster.
            if (asfx != null && skTpl.className == "xdSkillZhimingzhongji" && asfx.skTpl.quality > 2)
            {
                goSkillEff2(mSkillTargetLg, null, null);
            }
        }
    }
}
