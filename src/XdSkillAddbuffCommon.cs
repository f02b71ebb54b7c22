/*
 * Plays qishouFx on the caster when the skill starts. At shoot it plays baofadianFx, then applies
 * the skill's effects through goSkillEff to either the caster or the selected target, chosen by
 * skillEffectRange[0]. beijizhongFx plays on that role only when goSkillEff returns true, and
 * cancelSkill does nothing.
 */
using UnityEngine;
using SimpleJson;
using xdSkill;


/// <summary>
/// 增加自身的属性，基本就是加血
/// </summary>
public class xdSkillAddbuffCommon : xdSkillBase
{
    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject beijizhongFx;

    /// <summary>
    /// 作用在哪个人身上
    /// </summary>
    int b_TargetSkill = 0;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillAddbuffCommon scSkb = (xdSkillAddbuffCommon)cpSkb;
        qishouFx = scSkb.qishouFx;
        baofadianFx = scSkb.baofadianFx;
        beijizhongFx = scSkb.beijizhongFx;
    }

    public override void startSkill()
    {
        if (qishouFx)
        {
            mRole.setHitFx(mRole, qishouFx.name, 0);
        }
    }

    public override void cancelSkill()
    {
    }


    public override void skillShoot()
    {
        if (baofadianFx)
        {
            mRole.setShootFx(mRole, baofadianFx.name, 0);
        }

        //0是主角，1是选中的目标,2是周边的目标
        b_TargetSkill = (int)skillEffectRange[0];
        xdBaseRoleLogic dstTarget = mRole;
        // Any value above 0, such as 1 or 2, picks mSkillTargetLg. A value of 0 or below keeps the
        // caster.
        if (b_TargetSkill > 0)
        {
            dstTarget = mSkillTargetLg;
        }

        // A missing, dead, recycled or real-building role gets no effect, although baofadianFx has
        // already played by this point.
        if (!dstTarget || dstTarget.isRoleDead() || dstTarget.mRecycleFlag || dstTarget.isRealBuild())
        {
            return;
        }

        bool bBaoji = goSkillEff(dstTarget, null, null);
        if (bBaoji && beijizhongFx)
        {
            mRole.setShootFx(dstTarget, beijizhongFx.name, 0);
        }
    }
}
