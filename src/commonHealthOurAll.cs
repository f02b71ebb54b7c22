/*
 * At shoot time applies the skill's effects to each live role in the scene zone manager's
 * zoneRBObjList and then zoneRBObjBackList. It plays beiJiZhongFx on a role whenever goSkillEff
 * returns true for it. For template ID 9001, initSkill replaces the function of every direct-type
 * effect with effectHealth, which computes the amount from skillEffectRange.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using xdSkill;

public class commonHealthOurAll : xdSkillBase
{
    public GameObject beiJiZhongFx;

    public override void onCopyData(xdSkill.xdSkillBase cpSkb)
    {
        commonHealthOurAll scSkb = (commonHealthOurAll)cpSkb;
        this.beiJiZhongFx = scSkb.beiJiZhongFx;
    }

    public override void initSkill()
    {
        mIsCommonSkill = true;
        if (skTpl.ID == 9001)
        {
            //改变处理伤害脚本
            for (int i = 0; i < spell1EffList.Count; ++i)
            {
                xdSkillEffect skEff = spell1EffList[i];
                if (skEff.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
                {
                    skEff.func = effectHealth;
                }
            }
        }
    }

    public override void startSkill()
    {
    }

    public override void skillShoot()
    {
        xdMapZoneSpc.zoneObjectTyp rbObj;
        List<xdMapZoneSpc.zoneObjectTyp> rbObjList = sceneZoneManager.inst.zoneRBObjList;
        // Null, dead, recycled and real-building entries are skipped, and the same check runs over
        // both lists.
        for (int i = 0; i < rbObjList.Count; ++i)
        {
            rbObj = rbObjList[i];
            xdBaseRoleLogic dHandler = (xdBaseRoleLogic)rbObj.ftLg;
            if (!dHandler || dHandler.isRoleDead() || dHandler.mRecycleFlag || dHandler.isRealBuild())
            {
                continue;
            }
            bool bBaoji = goSkillEff(dHandler, null, null);
            if (bBaoji && beiJiZhongFx != null)
            {
                mRole.setHitFx(dHandler, beiJiZhongFx.name, 0);
            }
        }

        rbObjList = sceneZoneManager.inst.zoneRBObjBackList;
        for (int i = 0; i < rbObjList.Count; ++i)
        {
            rbObj = rbObjList[i];
            xdBaseRoleLogic dHandler = (xdBaseRoleLogic)rbObj.ftLg;
            if (!dHandler || dHandler.isRoleDead() || dHandler.mRecycleFlag || dHandler.isRealBuild())
            {
                continue;
            }
            bool bBaoji = goSkillEff(dHandler, null, null);
            if (bBaoji && beiJiZhongFx != null)
            {
                mRole.setHitFx(dHandler, beiJiZhongFx.name, 0);
            }
        }
    }

    /// <summary>
    /// Needs at least two range values, otherwise di is returned unchanged. v is range[0] +
    /// range[1] × quality. With four values and range[2] &gt; 0, the amount is v + level ×
    /// range[3]: for example 10 + 2×3 = 16, plus level 5 × 4, gives 36. Otherwise the amount is v
    /// times the final health, so 0.2 on 1000 gives 200.
    /// </summary>
    public xdRolePropSpc.xdDamageInfo effectHealth(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        if (skillEffectRange.Count > 1)
        {
            float v = skillEffectRange[0] + skillEffectRange[1] * skTpl.quality;
            double orgHp = hitWho.propIO.getFinalHealthProp();
            if (skillEffectRange.Count > 3 && skillEffectRange[2] > 0)
            {
                di.damage = v + hitWho.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpLevel) * skillEffectRange[3];
            }
            else
                di.damage = (float)(orgHp * v);
        }
        return di;
    }
}
