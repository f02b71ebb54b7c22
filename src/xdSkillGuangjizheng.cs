/*
 * Light-strike area skill: on shoot it gathers the living roles around the target's feet within
 * rangeR that pass the skill's relation check, then applies the skill effect with hit fx to each.
 * The caster itself and real buildings are never gathered. initSkill must run before shooting,
 * because it reads the radius from skillEffectRange[0] and hooks effectLeizhong onto the
 * direct-damage effects so their damage passes through it. onCopyData copies only the fx prefab
 * references from another instance of the same class.
 */
using System.Collections.Generic;
using UnityEngine;

// 光击阵: 
public class xdSkillGuangjizheng : xdSkillBase
{
    public GameObject qishouFx;
    public GameObject qishou2Fx;
    public GameObject baofaFx;
    public GameObject beiJiZhongdimianFx0;
    public GameObject beiJiZhongFx0;

    /// <summary>
    /// Area radius around the target's feet; initSkill replaces this default with
    /// skillEffectRange[0].
    /// </summary>
    float rangeR = 3f;


    public override void onCopyData(xdSkillBase cpSkb)
    {
        // The direct cast throws InvalidCastException if cpSkb is not an xdSkillGuangjizheng.
        xdSkillGuangjizheng cpsk = (xdSkillGuangjizheng)cpSkb;
        this.qishouFx = cpsk.qishouFx;
        this.qishou2Fx = cpsk.qishou2Fx;
        this.baofaFx = cpsk.baofaFx;
        this.beiJiZhongdimianFx0 = cpsk.beiJiZhongdimianFx0;
        this.beiJiZhongFx0 = cpsk.beiJiZhongFx0;
    }

    public override void initSkill()
    {
        rangeR = skillEffectRange[0];

        for (int i = 0; i < spell1EffList.Count; ++i)
        {
            xdSkillEffect kf = spell1EffList[i];
            if (kf.effTplIf.sf_Type == skillEffect_functionType.sft_direct)
            {
                kf.func = effectLeizhong;
            }
        }
    }

    // 雷种效果: good
    public xdRolePropSpc.xdDamageInfo effectLeizhong(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, roleBehaviorEventInner rbf, xdRolePropSpc.xdDamageInfo di)
    {
        // If the caster also owns the xdSkillbdHuoyandashi module above quality 1, direct damage
        // rises by 5%, e.g. 200 becomes 210; otherwise di comes back unchanged.
        xdSkillBase skkk = mRole.getModuleNameInAllSkill("xdSkillbdHuoyandashi");
        if (skkk != null && skkk.skTpl.quality > 1)
        {
            di.damage += di.damage * 0.05f;
        }
        return di;
    }

    public override void startSkill()
    {
        if (qishouFx)
        {
            mRole.setHitFx(mRole, qishouFx.name, 0);
        }

        if (qishou2Fx)
        {
            mRole.setHitFx(mRole, qishou2Fx.name, 0);
        }
    }

    public override void skillShoot()
    {
        if (baofaFx)
        {
            mRole.setHitFx(mRole, baofaFx.name, 0);
        }

        if (mSkillTargetLg == null)
        {
            // With no chosen target the caster becomes the centre, so the area still goes off
            // around it.
            mSkillTargetLg = mRole;
        }

        if (beiJiZhongdimianFx0)
        {
            mRole.setHitFxNoBind(mSkillTargetLg, beiJiZhongdimianFx0.name, 0);
        }

        // 放技光效
        Vector3 oldPos = mSkillTargetLg.footMan.transform.position;

        List<xdMapZoneSpc.zoneObjectTyp> roList = sceneZoneManager.inst.zoneRBObjList;
        // lgList is shared base-class scratch storage, so it is cleared before refilling, and
        // every candidate is gathered before any effect is applied.
        lgList.Clear();
        for (int ic = 0; ic < roList.Count; ++ic)
        {
            xdMapZoneSpc.zoneObjectTyp zoneob = roList[ic];
            xdBaseRoleLogic otherro = (xdBaseRoleLogic)zoneob.ftLg;
            if (!otherro || otherro.isRoleDead() || otherro.mRecycleFlag || otherro.isRealBuild() || zoneob == mRole.selfInZone)
            {
                continue;
            }

            if ( isInCycle(otherro, oldPos, rangeR) )
            {
                //看对方是否满足技能效果要求.
                if (goSkillConfirmEffectRelative(otherro))
                {
                    lgList.Add(otherro);
                }
            }
        }

        // The neighbour count is recorded before any effect runs.
        mSkillNeighbourCount = lgList.Count;

        for (int ic = 0; ic < lgList.Count; ++ic)
        {
            xdBaseRoleLogic otherro = lgList[ic];
            if (otherro != null)
            {
                goSkillEff(otherro, beiJiZhongFx0, null);
            }
        }
    }
}
