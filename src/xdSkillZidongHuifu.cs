/*
 * Applies the first spell's effects to every qualifying role in a circle. The centre is the skill
 * target when it is valid and allied, otherwise the caster, and it is written back into
 * mSkillTargetLg. The radius is skillEffectRange[0] plus a bonus from xdSkillbdZuxianjuangu.
 * Zone-list roles that are live, non-building, non-recycled, inside the circle and accepted by
 * goSkillConfirmEffectRelative are gathered into lgList and counted into mSkillNeighbourCount.
 * Each of them is then affected, with HIT_A played on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillZidongHuifu : xdSkillBase
{
    public GameObject HIT_A;
    public GameObject commonFx;
    public GameObject baofaFx0;
    public GameObject baofaFx1;
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillZidongHuifu cpSkh = (xdSkillZidongHuifu)cpSkb;
        this.HIT_A = cpSkh.HIT_A;
        commonFx = cpSkh.commonFx;
        baofaFx0 = cpSkh.baofaFx0;
        baofaFx1 = cpSkh.baofaFx1;
    }

    public override void startSkill()
    {

    }

    public override void skillShoot()
    {
        if (commonFx != null)
        {
            mRole.setHitFxNoBind(mRole, commonFx.name, 1);
        }

        if (baofaFx0 != null)
        {
            mRole.setShootFx(mRole, baofaFx0.name, 0);
        }

        if (mSkillTargetLg == null || (mSkillTargetLg != null && (mSkillTargetLg.isRoleDead() || mSkillTargetLg.isRealBuild() || mSkillTargetLg.mRecycleFlag)))
        {
            mSkillTargetLg = mRole;
        }

        xdRolePropSpc.enuXdCampState re = mRole.checkTargetRelative(mSkillTargetLg);
        // A non-allied target is replaced by the caster, so the circle never centres on it.
        if (re != xdRolePropSpc.enuXdCampState.alliance)
        {
            mSkillTargetLg = mRole;
        }

        if (baofaFx1 != null)
        {
            mRole.setHitFx(mSkillTargetLg, baofaFx1.name, 0);
        }

        bool beene = false;

        float shifangqiu = skillEffectRange[0];

        xdSkillBase sclass = mRole.getModuleNameInAllSkill("xdSkillbdZuxianjuangu");
        if (sclass != null)
        {
            // The bonus is in hundredths. Values 50, 10 and 20 at level 3 and quality 2 give (50 +
            // 20 + 20) * 0.01 = 0.9 added to the radius.
            shifangqiu += (sclass.skillEffectRange[8] + sclass.skillEffectRange[10] * (sclass.skTpl.lvl - 1) + sclass.skillEffectRange[9] * (sclass.skTpl.quality - 1)) * 0.01f;
        }

        //获取感应区域的所有目标
        List<xdMapZoneSpc.zoneObjectTyp> zlist = sceneZoneManager.inst.zoneRBObjList;
        xdMapZoneSpc.zoneObjectTyp zt;
        xdBaseRoleLogic zhLg;

        //遍历快读查找
        lgList.Clear();
        for (int ii = 0; ii < zlist.Count; ++ii)
        {
            zt = zlist[ii];
            zhLg = (xdBaseRoleLogic)zt.ftLg;
            if (zhLg == null || (zhLg.isRoleDead()) || zhLg.mRecycleFlag || zhLg.isRealBuild())
            {
                continue;
            }
            //检查是否在圆内，以targetlg为中心
            if (mSkillTargetLg.isViewWithTargetGrid(zhLg.selfInZone, mSkillTargetLg.selfInZone, shifangqiu) &&
                goSkillConfirmEffectRelative(zhLg))
            {
                //符合距离
                //形成一个列表
                lgList.Add(zhLg);
            }
        }

        // Set from the full list before any effect is applied.
        mSkillNeighbourCount = lgList.Count;

        for (int ii = 0; ii < lgList.Count; ++ii)
        {
            xdBaseRoleLogic zhLg2 = lgList[ii];
            if (zhLg2 != null)
            {
                beene = goSkillEff(zhLg2, null, null);
                if (beene)
                {
                    if (HIT_A != null)
                    {
                        mRole.setHitFxNoBind(zhLg2, HIT_A.name, 1);
                    }
                }
            }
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
