/*
 * Fires a volley of bullets at the nearest hostile roles around the caster. skillShoot plays burst
 * effects and returns if no bullet prefab is set. It then applies the first spell's effects to the
 * caster and scans the scene zone list for live, non-building, non-recycled, non-allied roles
 * other than the caster within range. Those roles are sorted by distance, and one bullet is
 * launched at each of the nearest cnt. Each bullet's hit callback, onAmmoHit, applies the first
 * spell's effects to that bullet's target. The three lists are fields that are cleared and
 * refilled on every shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class xdSkillSiwanmaichong : xdSkillBase
{
    /// <summary>
    /// 发射的子弹
    /// </summary>
    public GameObject shootAmmo;
    /// <summary>
    /// 起手1特效
    /// </summary>
    public GameObject qishouFx0;
    /// <summary>
    /// 起手2特效
    /// </summary>
    public GameObject qishouFx1;
    /// <summary>
    /// 发射时的额外特效1
    /// </summary>
    public GameObject baofaFx0;
    /// <summary>
    /// 发射时的额外特效2
    /// </summary>
    public GameObject baofaFx1;
    /// <summary>
    /// 被击中时的额外特效1
    /// </summary>
    public GameObject beiJiZhongFx0;
    /// <summary>
    /// 子弹飞行速度
    /// </summary>
    public float jianFeiSuDu = 10f;

    /// <summary>
    /// Targets within range, in zone-list order.
    /// </summary>
    private List<xdBaseRoleLogic> validLgList = new List<xdBaseRoleLogic>(0);
    /// <summary>
    /// Kept parallel to distSqrList index for index, so the two are always inserted together.
    /// </summary>
    private List<xdBaseRoleLogic> distSqrLgList = new List<xdBaseRoleLogic>(0);
    /// <summary>
    /// Plain distances from magnitude, kept in ascending order.
    /// </summary>
    private List<float> distSqrList = new List<float>(0);
    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillSiwanmaichong cpSkh = (xdSkillSiwanmaichong)cpSkb;
        shootAmmo = cpSkh.shootAmmo;
        qishouFx0 = cpSkh.qishouFx0;
        qishouFx1 = cpSkh.qishouFx1;
        baofaFx0 = cpSkh.baofaFx0;
        baofaFx1 = cpSkh.baofaFx1;
        beiJiZhongFx0 = cpSkh.beiJiZhongFx0;
        jianFeiSuDu = cpSkh.jianFeiSuDu;

        setIsShootFaceTarget(false);
    }

    public override void startSkill()
    {
        if (qishouFx0 != null)
        {
            mRole.setHitFx(mRole, qishouFx0.name, 0);
        }
        if (qishouFx1 != null)
        {
            mRole.setHitFx(mRole, qishouFx1.name, 1);
        }
    }

    public override void skillShoot()
    {
        if (baofaFx0 != null)
        {
            mRole.setHitFx(mRole, baofaFx0.name, 0);
        }
        if (baofaFx1 != null)
        {
            mRole.setHitFx(mRole, baofaFx1.name, 1);
        }

        if (!shootAmmo)
        {
            return;
        }

        goSkillEff(mRole, beiJiZhongFx0, null);

        //---------------------------
        //计划排序
        validLgList.Clear();
        distSqrList.Clear();
        distSqrLgList.Clear();

        // Example: a skillEffectRange[1] of 2 at quality 3 gives 2 + 2 = 4 bullets, and
        // xdSkillbdSiwangqixi above quality 3 adds one more for 5.
        int cnt = (int)skillEffectRange[1] + (skTpl.quality - 1);
        float jiDStrid = skillEffectRange[0];
        xdSkillBase sclass = mRole.getModuleNameInAllSkill("xdSkillbdSiwangqixi");
        if (sclass != null)
        {
            if (sclass.skTpl.quality > 3)
            {
                cnt += 1;
            }
        }

        //---------------------------
        //获取感应区域的所有目标
        for (int ii = 0; ii < sceneZoneManager.inst.zoneRBObjList.Count; ++ii)
        {
            xdMapZoneSpc.zoneObjectTyp zt = sceneZoneManager.inst.zoneRBObjList[ii];
            xdBaseRoleLogic zhLg = (xdBaseRoleLogic)zt.ftLg;
            if (zhLg == null || (zhLg.isRoleDead()) || zhLg.mRecycleFlag || zhLg.isRealBuild())
            {
                continue;
            }
            // Excludes the caster itself and its allies.
            if (zt == mRole.selfInZone || mRole.checkTargetRelative(zhLg) == xdRolePropSpc.enuXdCampState.alliance)
            {
                continue;
            }
            // The range is skillEffectRange[0], measured from the caster's zone position.
            if (mRole.isViewWithTargetGrid(zhLg.selfInZone, mRole.selfInZone, jiDStrid))
            {
                //符合距离
                validLgList.Add(zhLg);
            }
        }

        //根据距离进行排序
        //算出每一个目标到释放者的距离并且排序
        for (int vi = 0; vi < validLgList.Count; ++vi)
        {
            xdBaseRoleLogic lTmp = validLgList[vi];
            Vector3 xy = lTmp.footMan.transform.position - mRole.footMan.transform.position;
            float disL = xy.magnitude;
            if (distSqrList.Count < 1)
            {
                distSqrList.Add(disL);
                distSqrLgList.Add(lTmp);
                continue;
            }
            bool ffd = false;
            for (int i = 0; i < distSqrList.Count; i++)
            {
                float distSqrT = distSqrList[i];
                // Strict less-than puts a new target after any stored one at the same distance, so
                // ties keep scan order. Example: with 3 and 5 stored, a new 4 goes in at index 1.
                if (disL < distSqrT)//这个时候需要插入一个合适的位置
                {
                    distSqrList.Insert(i, disL);
                    distSqrLgList.Insert(i, lTmp);
                    ffd = true;
                    break;
                }
            }
            if (!ffd)
            {
                distSqrList.Add(disL);
                distSqrLgList.Add(lTmp);
            }
        }

        //--------------
        xdRolePropSpc.xdDamageInfo dmf;
        // C# needs every field of this local struct assigned before it is passed on. The bullet
        // carries zero damage; the hit's result comes from goSkillEff in onAmmoHit.
        dmf.damage = 0;
        xdRolePropSpc.xdDamageTyp typIn = xdRolePropSpc.xdDamageTyp.getSkill_Damage;
        dmf.type2 = typIn;
        dmf.type = typIn;
        dmf.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;

        // Stops at the smaller of the bullet count and the number of targets found, so no targets
        // means no bullets.
        for (int i = 0; i < cnt && i < this.distSqrLgList.Count; ++i)
        {
            xdAmmo a = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, distSqrLgList[i], shootAmmo.name, null, jianFeiSuDu, dmf, onAmmoHit);
            a.avgSpeed = true;//表现上，子弹速度必须接近，所以只做speed的平均速度处理
        }
    }

    /// <summary>
    /// Applies the first spell's effects and beiJiZhongFx0 to the bullet's targetLg.
    /// </summary>
    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        //播放被击中时的效果
        goSkillEff(hitAmmo.targetLg, beiJiZhongFx0, null);
    }
}
