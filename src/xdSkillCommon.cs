/*
 * Plays commonFx and FX_BF_A on the caster at start and FX_BF_M at shoot. It then applies the
 * skill's effects to the selected target and plays HIT_A on that target when goSkillEff returns
 * true. Any effect object left unset is simply skipped.
 */
using UnityEngine;

/// <summary>
/// 这是最简单的，有特效就播放特效，没有就什么影响都没有。
///分别是步法前持续，步法命中，前摇特效。
/// </summary>
public class xdSkillCommon : xdSkillBase
{
    public GameObject commonFx;
    public GameObject FX_BF_A;
    public GameObject FX_BF_M;
    public GameObject HIT_A;


    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        xdSkillCommon scSkb = (xdSkillCommon)cpSkb;
        commonFx = scSkb.commonFx;
        FX_BF_A = scSkb.FX_BF_A;
        FX_BF_M = scSkb.FX_BF_M;
        HIT_A = scSkb.HIT_A;
    }


    public override void startSkill()
    {
        if (commonFx)
        {
            mRole.setHitFx(mRole, commonFx.name, 1);
        }
        if (FX_BF_A)
        {
            mRole.setHitFx(mRole, FX_BF_A.name, 1);
        }
    }

    public override void skillShoot()
    {
        if (FX_BF_M)
        {
            mRole.setShootFx(mRole, FX_BF_M.name, 0);
        }

        // When an invalid target ends the shot here, FX_BF_M has already played.
        if (mSkillTargetLg == null || mSkillTargetLg.isRoleDead() || mSkillTargetLg.mRecycleFlag || mSkillTargetLg.isRealBuild())
        {
            return;
        }
        bool bBaoji = goSkillEff(mSkillTargetLg, null, null);
        if (bBaoji && HIT_A)
        {
            mRole.setShootFx(mSkillTargetLg, HIT_A.name, 0);
        }
    }
    public override void cancelSkill()
    {

    }

    public override bool skillShootUpdate()
    {
        return false;
    }
}
