/*
 * Summons copies around the caster. skillShoot derives a count from quality tiers and
 * skillEffectRange[5], then asks the grid pathfinder for free cells near the caster. For each copy
 * it applies an effect on the caster; if that succeeds, it places a summoned role on a cell. Each
 * summon gets its attack rescaled and callbacks that multiply its incoming damage and play
 * fenshenxiaoshi when it disappears.
 */
using UnityEngine;
using System.Collections.Generic;
using xdRolePropSpc;

public class xdSkillFengshen : xdSkillBase
{
    //大招
    public GameObject fenshenbaofadian0Fx;
    public GameObject fenshenbaofadian1Fx;
    public GameObject fenshenxiaoshi;
    private List<xdGrid>  gList = new List<xdGrid>(0);
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillFengshen p = (xdSkillFengshen)cpSkb;
        fenshenbaofadian0Fx = p.fenshenbaofadian0Fx;
        fenshenbaofadian1Fx = p.fenshenbaofadian1Fx;
        fenshenxiaoshi = p.fenshenxiaoshi;
        setIsShootFaceTarget(false);
    }
    public override void initSkill()
    { 
    }
    public override void onDestorySelf()
    {
    }

    public override void skillShoot()
    {
        //开启buff
        if (fenshenbaofadian0Fx != null)
        {
            mRole.setHitFxNoBind(mRole, fenshenbaofadian0Fx.name, 0);
        }
        int createPerson = 0;
        // Multiplier 1 up to quality 2, 2 up to quality 4, else 3, times the truncated
        // skillEffectRange[5], with a floor of 1. Example: range 2, quality 3 gives 4 copies.
        if (skTpl.quality <= 2)
        {
            createPerson = 1 * (int)skillEffectRange[5];
        }
        else if (skTpl.quality <= 4)
        {
            createPerson = 2 * (int)skillEffectRange[5];
        }
        else
        {
            createPerson = 3 * (int)skillEffectRange[5];
        }
        if (createPerson < 1)
        {
            createPerson = 1;
        }

        //产生幻影士兵
        gList.Clear();
        // May return fewer cells than requested; the extra summons fall back to the caster's own
        // grid cell.
        xdAIGridPathFind.inst.getNoStaticGrid(mRole.footMan.transform.position, 4, gList, createPerson);
        xdSkillBase thisSkill = mRole.getModuleNameInAllSkill("xdSkillbdChouhenzhixin");
        for (int i = 0; i < createPerson; i++)
        {
            // With xdSkillbdChouhenzhixin above quality 2, spell1EffList[0] becomes
            // seasAddSummTime 2.0 before each summon effect and stays that way.
            if (thisSkill != null && thisSkill.skTpl.quality > 2)
            {
                
                xdSkillEffect eff = spell1EffList[0];
                eff.effAddSub = xdSkillNpc.skillEffAddSubTyp.seasAddSummTime;
                eff.addSubOpParam1 = 2.0f;
            }
            bool flg = goSkillEff(mRole, null, null);

            if (flg)
            {
                xdGrid g;
                if (i < gList.Count)
                {
                    g = gList[i];
                }
                else
                {
                    g = xdAIGridPathFind.inst.getXDGrid(mRole.selfInZone.inGridX, mRole.selfInZone.inGridY);
                }
                xdBaseRoleLogic thisRole = doPutSummRoleAround(g, fenshenbaofadian1Fx, 0, true);
                if (thisRole != null)
                {
                    goSkillEff2(thisRole, null, null);
                    thisRole.nXzFuncByPrevDamageList.Add(recalSummonRoleDamage);
                    thisRole.nXzFuncByDisappearList.Add(onRoleDisappear);
                    float damt = thisRole.propIO.getBaseProp(enuXdRoleProp.rpAttack);
                    // Attack multiplier. Example: ranges 0.5, 0.02 and 0.05 with lvl 5 and quality
                    // 3 give 0.75. xdSkillbdChouhenzhixin at lvl 3, quality 3 adds 0.011 + 0.001 +
                    // 0.02, for 0.782.
                    float w1 = skillEffectRange[2] + skillEffectRange[3] * skTpl.lvl + skillEffectRange[4] * skTpl.quality;
                    if (thisSkill != null)
                    {
                        w1 += 0.011f + (thisSkill.skTpl.lvl - 1) * 0.0005f + (thisSkill.skTpl.quality - 1) * 0.01f;
                    }
                    damt *= w1;
                    thisRole.propIO.setBaseProp(enuXdRoleProp.rpAttack, damt);
                    thisRole.disappearDeadFlag = true;
                    // The health bar is set to the ratio of current health to final health.
                    thisRole.mHealthLg.setHealthTipValue((float)(thisRole.propIO.getAgeHealthProp() / thisRole.propIO.getFinalHealthProp()));
                }
            }
        }
    }
    public void onRoleDisappear(xdBaseRoleLogic whoDead)
    {
        if (fenshenxiaoshi)
        {
            mRole.setHitFxNoBind(whoDead, fenshenxiaoshi.name, 0);
        }
    }
    public xdDamageInfo recalSummonRoleDamage(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, xdDamageInfo di)
    {
        if (di.type != xdDamageTyp.recovery && di.type != xdDamageTyp.recoveryMagic)
        {
            // Non-recovery damage to a summon is multiplied by skillEffectRange[0] −
            // skillEffectRange[1] × (quality − 1), floored at 1; 3 − 0.5 × 2 gives double damage.
            // Heals pass unchanged.
            di.damage *= Mathf.Max((skillEffectRange[0] - skillEffectRange[1] * (skTpl.quality - 1)), 1);
        }
        return di;
    }
    public override void cancelSkill()
    {
    }
}
