/*
 * Applies goSkillEff to an ally or to the role itself. The current target is used only when it is
 * alive, not recycled and not a real build, and checkTargetRelative reports alliance; in every
 * other case the role is used. The hit effect plays only when goSkillEff reports true.
 */
using UnityEngine;

/// <summary>
/// npc技能：回春，对友方目标或自身生效
/// </summary>
public class xdSkillNpcHuichun : xdSkillBase
{

    public GameObject qishouFx;
    public GameObject baofadianFx;
    public GameObject beijizhongFx;

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillNpcHuichun ld = (xdSkillNpcHuichun)cpSkb;
        this.qishouFx = ld.qishouFx;
        this.baofadianFx = ld.baofadianFx;
        this.beijizhongFx = ld.beijizhongFx;
    }
    public override void startSkill()
    {
        if (this.qishouFx)
        {
            mRole.setHitFx(mRole, this.qishouFx.name, 0);
        }
    }
    public override void cancelSkill()
    {
    }

    public override void skillShoot()
    {
        if (this.baofadianFx)
        {
            mRole.setShootFx(mRole, this.baofadianFx.name, 0);
        }
        xdBaseRoleLogic goTarget;
        if (this.mSkillTargetLg && !this.mSkillTargetLg.isRoleDead()
            && !this.mSkillTargetLg.mRecycleFlag && !this.mSkillTargetLg.isRealBuild())
        {
            goTarget = this.mSkillTargetLg;
        }
        else
        {
            goTarget = this.mRole;
        }
        if (!goTarget)
        {
            goTarget = this.mRole;
        }
        // Any relation other than alliance sends the effect to the role, even when the target
        // passed the checks above.
        xdRolePropSpc.enuXdCampState cpt = mRole.checkTargetRelative(this.mSkillTargetLg);
        if (cpt != xdRolePropSpc.enuXdCampState.alliance)
        {
            goTarget = mRole;
        }

        bool flg = this.goSkillEff(goTarget, null, null);
        if (flg && this.beijizhongFx)
        {
            mRole.setShootFx(goTarget, this.beijizhongFx.name, 0);
        }
    }
    
}
