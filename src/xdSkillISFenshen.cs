/*
 * Summons a copy near the current target. skillShoot applies goSkillEff to the target and, if that
 * reports true, places the summoned role on one free grid cell within 4 of the target, or on the
 * target's own cell. It then applies goSkillEff2 to the summoned role, cuts its attack and hooks
 * two callbacks onto it. recalSummonRoleDamage scales every damage type except recovery and
 * recoveryMagic by 2.5, and onRoleDisappear plays the vanish effect where the role disappears.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// npc技能：在目标附近召唤一个分身
/// </summary>
public class xdSkillISFenshen : xdSkillBase
{

    public GameObject fenshenxiaoshiFx;
    public GameObject fenshenbaofadian1Fx;
    public GameObject beiJiZhongFxMount0;

    List<xdGrid> gList = new List<xdGrid>(0);

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillISFenshen ld = (xdSkillISFenshen)cpSkb;
        this.fenshenxiaoshiFx = ld.fenshenxiaoshiFx;
        this.fenshenbaofadian1Fx = ld.fenshenbaofadian1Fx;
        this.beiJiZhongFxMount0 = ld.beiJiZhongFxMount0;
    }

    public override void skillShoot()
    {
        if (this.mSkillTargetLg != null)
        {
            gList.Clear();
            // The search runs before goSkillEff; if it returns no cell, the target's own grid cell
            // is used instead.
            xdAIGridPathFind.inst.getNoStaticGrid(this.mSkillTargetLg.footMan.transform.position, 4, gList, 1);
            bool flg = goSkillEff(this.mSkillTargetLg, null, null);
            if (flg)
            {
                if (this.beiJiZhongFxMount0 != null)
                {
                    mRole.setHitFx(this.mSkillTargetLg, this.beiJiZhongFxMount0.name, 0);
                }
                xdGrid goGrid = null;
                if (0 < gList.Count)
                {
                    goGrid = gList[0];
                }
                else
                {
                    goGrid = xdAIGridPathFind.inst.getXDGrid(this.mSkillTargetLg.selfInZone.inGridX, this.mSkillTargetLg.selfInZone.inGridY);
                }
                xdBaseRoleLogic summerRole = this.doPutSummRoleAround(goGrid,
                    this.fenshenbaofadian1Fx, 0, true);
                if (summerRole != null)
                {//召唤成功，设置召唤物
                    this.goSkillEff2(summerRole, null, null);
                    // Both callbacks go into the summoned role's own lists.
                    summerRole.nXzFuncByPrevDamageList.Add(this.recalSummonRoleDamage);
                    summerRole.nXzFuncByDisappearList.Add(this.onRoleDisappear);
                    // Attack drops to a third; a base attack of 300 becomes 99.
                    float damage = summerRole.propIO.getBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack);
                    float addPers = 0.33f;
                    damage *= addPers;
                    summerRole.propIO.setBaseProp(xdRolePropSpc.enuXdRoleProp.rpAttack, damage);

                    //不掉寶箱，消失時有特效
                    summerRole.disappearDeadFlag = true;
                    // The health bar shows current health over final health, so 400 of 800 gives
                    // 0.5.
                    summerRole.mHealthLg.setHealthTipValue(
                    (float)(summerRole.propIO.getAgeHealthProp() / summerRole.propIO.getFinalHealthProp()));
                }
            }
        }
    }

    public void onRoleDisappear(xdBaseRoleLogic whoDead)
    {
        if (this.fenshenxiaoshiFx)
        {
            mRole.setHitFxNoBind(whoDead, this.fenshenxiaoshiFx.name, 0);
        }
    }

    public xdRolePropSpc.xdDamageInfo recalSummonRoleDamage(xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHit, xdRolePropSpc.xdDamageInfo di)
    {
        if (di.type != xdRolePropSpc.xdDamageTyp.recovery && di.type != xdRolePropSpc.xdDamageTyp.recoveryMagic)
        {
            // Example: 40 normal damage becomes 100, while recovery and recoveryMagic values pass
            // through unchanged.
            di.damage *= 2.5f;
        }
        return di;
    }

}
