/*
 * Fires a fan of projectiles from the caster and applies the skill's effects to roles they reach,
 * each role at most once per volley. skillShoot reads the fan angle, arrow count and distance from
 * skillEffectRange, clamps them, and spawns the arrows spread between the two fan edges. Each
 * arrow of a volley carries that volley's index in userData; onAmmoHit uses it to find a
 * fixed-size array of hit roles and a counter in hitedCountList. A volley's counter is set to -1
 * once it reaches the arrow count, and all volley records are dropped when every counter is -1.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class xdSkillPoisonShoot : xdSkillBase
{
    public GameObject shootAmmo = null;
	public GameObject xuliFx0 = null;
	public GameObject commonFx1 = null;
	public GameObject jianFx2 = null;
	public GameObject beiJiZhongFx3 = null;
	public GameObject baofaFx4 = null;
	public int xuliMountPos = 1; // 循力特效挂节
	public int commonMountPos = 1; // 普通射中目标挂节
	public int jianMountPos = 1; // 箭挂节
	public int baofaMountPos = 0; // 爆发特效挂节
	public float jianFeiSuDu = 35.0f; // 箭的飞行速度

    private int faSheJianCount = 3; // 发射箭的数量
    private float faSheBanJin = 0.0f; // 发射半径
    private float shanAngle = 0.0f; // 扇形角度
    private xdAmmo.notifyAmmoHitMeHandle2 funcNAHitMe = null;
    /// <summary>
    /// One array per volley, sized to that volley's arrow count and filled from slot 0, with the
    /// matching hitedCountList entry as the fill count.
    /// </summary>
    private List<xdBaseRoleLogic[]> hitedList = new List<xdBaseRoleLogic[]>(0);
    /// <summary>
    /// Parallel to hitedList: per volley, the number of recorded hits plus finished arrows, or -1
    /// once the volley is closed.
    /// </summary>
    private List<int> hitedCountList = new List<int>(0);

    override public void onCopyData(xdSkillBase cpSkb)
    {
        var skill = (xdSkillPoisonShoot)cpSkb;

        shootAmmo = skill.shootAmmo;
        xuliFx0 = skill.xuliFx0;
        commonFx1 = skill.commonFx1;
        jianFx2 = skill.jianFx2;
        beiJiZhongFx3 = skill.beiJiZhongFx3;
        baofaFx4 = skill.baofaFx4;
        xuliMountPos = skill.xuliMountPos;
        commonMountPos = skill.commonMountPos;
        jianMountPos = skill.jianMountPos;
        baofaMountPos = skill.baofaMountPos;
        jianFeiSuDu = skill.jianFeiSuDu;
    }

    override public void startSkill()
    {
        if (xuliFx0) {
            // 循力
            mRole.setHitFxNoBind(mRole, xuliFx0.name, xuliMountPos);
        }

        if (commonFx1) {
            // 射击特效
            mRole.setShootFx(mRole, commonFx1.name, commonMountPos);
        }

        if (jianFx2) {
            // 可乘坐时箭的挂在载具上
            mRole.setShootFx(mRole, jianFx2.name, jianMountPos);
        }
    }

    override public void skillShoot()
    {
        shanAngle = skillEffectRange[0];
        // The cast truncates, so 4.9 gives 4. Counts below 3 become 3, which also keeps
        // faSheJianCount - 1 above zero in the step division below.
        faSheJianCount = (int)skillEffectRange[1];
        faSheBanJin = skillEffectRange[2];

        // 检查并修正参数
        if (3 > faSheJianCount) {
            faSheJianCount = 3;
        }
        if (1.0f > shanAngle) {
            shanAngle = 1.0f;
        }
        if (1.0f > faSheBanJin) {
            faSheBanJin = 1.0f;
        }

        if (baofaFx4) {
            // 爆发日光特效
            mRole.setShootFxNoBind(mRole, baofaFx4.name, baofaMountPos);
        }

        if (shootAmmo) {
            xdBaseRoleLogic[] hited = new xdBaseRoleLogic[faSheJianCount];
            hitedList.Add(hited);
            hitedCountList.Add(0);
            int index = hitedList.Count - 1;

            Vector3 forwd = mRole.transform.forward;
            // Flattening forward keeps the fan level; the two edges are this direction turned by
            // plus and minus half the angle about world up.
            forwd.y = 0.0f;
            float halfAngle = shanAngle * 0.5f;

            Vector3 v3 = Quaternion.AngleAxis(halfAngle, Vector3.up) * forwd;
            Vector3 v31 = Quaternion.AngleAxis(-halfAngle, Vector3.up) * forwd;
            v3.Normalize();
            v31.Normalize();

            // Lerp fractions step evenly from one edge to the other. With angle 60 and 3 arrows,
            // the step is 30 and the fractions are 0, 0.5 and 1, giving directions at +30, 0 and
            // -30 degrees.
            float shanPerval = shanAngle / (faSheJianCount - 1);
            float shanVal = 0.0f;
            GameObject fpShootPoint = mRole.getFootManShootPoint(0);
            if (!fpShootPoint) {
                fpShootPoint = mRole.footMan;
            }

            Vector3 startWldPos = fpShootPoint.transform.position;
            for (int i = 0; i < faSheJianCount; i++) {
                Vector3 targetVec = Vector3.Lerp(v3, v31, shanVal / shanAngle);
                // Each target point lies faSheBanJin from footMan's position, not from the shoot
                // point, with its height set to the shoot point's.
                targetVec = targetVec.normalized * faSheBanJin + mRole.footMan.transform.position;
                targetVec.y = startWldPos.y;
                xdRolePropSpc.xdDamageInfo firstDmgInfo;
                firstDmgInfo.damage = 0.0f;
                firstDmgInfo.type2 = firstDmgInfo.type = xdRolePropSpc.xdDamageTyp.normal; // 普通伤血
                firstDmgInfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical; // 物理攻击

                xdAmmo hitWho = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, startWldPos, targetVec, shootAmmo.name,
                    null, jianFeiSuDu, firstDmgInfo);
                hitWho.funcHandleCheckHit = onAmmoHit;
                // The hit radius is fixed at 1.3 here; faSheBanJin sets only the distance.
                hitWho.checkHitRange = 1.3f;
                hitWho.userData = index;
                shanVal += shanPerval;
            }
        }
    }

    /// <summary>
    /// Returns true for repeats, buildings and hits that are not recorded, and false otherwise.
    /// Both recorded hits and null-target calls advance the volley counter.
    /// </summary>
    private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
    {
        xdBaseRoleLogic[] hited = hitedList[hitAmmo.userData];

        if (hitWho != null) {
            int sz = hitedCountList[hitAmmo.userData];
            for (int i = 0; i < sz; i++) {
                xdBaseRoleLogic rolelg = hited[i];
                if (rolelg == hitWho) {
                    // 上次打到过
                    return true;
                }
            }

            if(hitWho.isRealBuild()) {
                return true;
            }

            // A role is recorded when goSkillEff succeeds, or when it fails but the byFalseSort
            // values of spell1EffList add up to more than zero.
            bool isgo = goSkillEff(hitWho, null, null);
            if (isgo) {
                hited[sz] = hitWho;
                hitedCountList[hitAmmo.userData]++;
                if (beiJiZhongFx3) {
                    hitWho.setHitFx(hitWho, beiJiZhongFx3.name, 1);
                }
            }
            else {
                // 毒祭的中毒不算返回
                int fl = 0;
                for (int i = 0; i < spell1EffList.Count; i++) {
                    xdSkillEffect ef = spell1EffList[i];
                    // The sum stops as soon as the target is dead or recycled, so a target already
                    // dead contributes 0 and is not recorded.
                    if (hitWho.isRoleDead() || hitWho.mRecycleFlag) {
                        break;
                    }
                    fl += ef.byFalseSort;
                }

                if (0 < fl) {
                    hited[sz] = hitWho;
                    hitedCountList[hitAmmo.userData]++;
                }
                else {
                    return true;
                }
            }
        }
        else {
            // A null target spends one arrow on the same counter as hits. With 3 arrows, one
            // recorded hit plus two null calls reaches 3 and closes the volley.
            hitedCountList[hitAmmo.userData]++;
        }

        int yjsc = hitedCountList[hitAmmo.userData];
        if (yjsc >= faSheJianCount) {
            hitedCountList[hitAmmo.userData] = -1; // 已经射出过的箭

            int allsz = 0;
            for (int i = 0; i < hitedList.Count; i++) {
                int yjsz = hitedCountList[i];
                allsz += yjsz;
            }
            // Counters never go below -1, so a sum of -Count means every volley is closed. Two
            // volleys at -1 and 2 sum to 1, and both are kept.
            if (allsz <= -hitedList.Count) {
                hitedList.Clear();
                hitedCountList.Clear();
            }
        }

        return false;
    }
}
