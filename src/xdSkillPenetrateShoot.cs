/*
 * Fires piercing projectiles from the caster's shoot point along its facing and applies the
 * skill's effects to each role a projectile sweeps over, at most once per role per shot.
 * skillShoot reads range and hit radius from skillEffectRange and plays optional effects. It then
 * spawns one projectile, or two angled ones when shanyaochangqiang is set and
 * xdSkillbdJinglingningju has quality above 1. All projectiles of one shot share a hit list in
 * hitedListList, found through the index each projectile carries in userData, and onAmmoHit uses
 * that list to skip repeats. A call to onAmmoHit with a null hitWho counts as a projectile
 * finishing, which lowers ammoInFlight and may reset every list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class xdSkillPenetrateShoot : xdSkillBase
{
    public GameObject shootAmmo = null;
	public GameObject xuliFx0 = null;
	public GameObject commonFx1 = null;
	public GameObject jianFx2 = null;
    public GameObject jianFx3 = null;
	public GameObject beiJiZhongFx3 = null;
    public GameObject beiJiZhongFx4 = null;
	public GameObject baofaFx4 = null;
	public int xuliMountPos = 1; // 循力特效挂节
    public int commonMountPos = 1; // 普通射中目标挂节
    public int jianMountPos = 1; // 箭挂节
    public int baofaMountPos = 0; // 爆发特效挂节
    public float jianFeiSuDu = 10.0f; // 箭的飞行速度
    public bool shanyaochangqiang = false; // 闪耀长枪

    private float arrowRange = 0.0f; // 射程
    private float faSheBanJin = 0.0f; // 发射半径
    /// <summary>
    /// One list of already-hit roles per shot. Each projectile stores its list's position here in
    /// userData, so entries are never removed one by one; that would shift the indices stored in
    /// projectiles still in flight.
    /// </summary>
    private List<List<xdBaseRoleLogic>> hitedListList = new List<List<xdBaseRoleLogic>>(0);
    /// <summary>
    /// Raised once per spawned projectile in skillShoot and lowered in the null-target branch of
    /// onAmmoHit; hitedListList is cleared only when this count has dropped to zero or below.
    /// </summary>
    private int ammoInFlight = 0; // 飞行中的箭数量

    /// <summary>
    /// Copies the template's configurable fields. The explicit cast throws InvalidCastException if
    /// cpSkb is another skill type. Private runtime state such as the hit lists and ammoInFlight is
    /// not copied.
    /// </summary>
    override public void onCopyData(xdSkillBase cpSkb)
    {
        var skill = (xdSkillPenetrateShoot)cpSkb;

        shootAmmo = skill.shootAmmo;
        xuliFx0 = skill.xuliFx0;
        commonFx1 = skill.commonFx1;
        jianFx2 = skill.jianFx2;
        jianFx3 = skill.jianFx3;
        beiJiZhongFx3 = skill.beiJiZhongFx3;
        beiJiZhongFx4 = skill.beiJiZhongFx4;
        baofaFx4 = skill.baofaFx4;
        xuliMountPos = skill.xuliMountPos;
        commonMountPos = skill.commonMountPos;
        jianMountPos = skill.jianMountPos;
        baofaMountPos = skill.baofaMountPos;
        jianFeiSuDu = skill.jianFeiSuDu;
        shanyaochangqiang = skill.shanyaochangqiang;
    }

    /// <summary>
    /// Each effect is played by its prefab name, and a null field skips that effect; jianFx2 and
    /// jianFx3 both use jianMountPos.
    /// </summary>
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

        if (jianFx3) {
            mRole.setShootFx(mRole, jianFx3.name, jianMountPos);
        }
    }

    override public void skillShoot()
    {
        // skillEffectRange[0] sets the travel distance and [1] the hit radius of each projectile;
        // [2] is read later in onAmmoHit and passed to roleByPushBackVec.
        arrowRange = skillEffectRange[0];
        faSheBanJin = skillEffectRange[1];

        // 检查并修正参数
        if(1.0f > arrowRange) {
            // Values below 1 are raised to 1, e.g. a configured 0.4 becomes 1.0, so neither
            // distance nor radius can be zero or negative.
            arrowRange = 1.0f;
        }
        if(1.0f > faSheBanJin) {
            faSheBanJin = 1.0f;
        }

        if (baofaFx4) {
            // 爆发日光特效
            mRole.setShootFxNoBind(mRole, baofaFx4.name, baofaMountPos);
        }

        if (shootAmmo != null) {
            // A new list for this shot. Both side arrows get the same index, so a role hit by one
            // side arrow is skipped by the other.
            List<xdBaseRoleLogic> hited = new List<xdBaseRoleLogic>(0);
            hitedListList.Add(hited);
            int index = hitedListList.Count - 1;

            // Falls back to footMan when the role has no shoot point at index 0.
            GameObject fpShootPoint = mRole.getFootManShootPoint(0);
            if (!fpShootPoint) {
                fpShootPoint = mRole.footMan;
            }

            Vector3 startWldPos = fpShootPoint.transform.position;
            Vector3 endWldPos = fpShootPoint.transform.position + mRole.transform.forward * arrowRange;
            // The end point is forced to the start height so the path stays level even if the
            // role's forward vector tilts.
            endWldPos.y = startWldPos.y;

            // The projectile carries 0 damage of normal type and physical attack; the skill's
            // actual effects come from the goSkillEff calls in onAmmoHit.
            xdRolePropSpc.xdDamageInfo firstDmgInfo;
            firstDmgInfo.damage = 0.0f;
            firstDmgInfo.type2 = firstDmgInfo.type = xdRolePropSpc.xdDamageTyp.normal; // 普通伤血
            firstDmgInfo.attackType = xdRolePropSpc.xdDamageAttackTyp.physical; // 物理攻击

            if (false == shanyaochangqiang) {
                xdAmmo hitWho = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, startWldPos, endWldPos, shootAmmo.name,
                    null, jianFeiSuDu, firstDmgInfo);
                // The callback plus the stored index is what ties this projectile to its shot's
                // hit list.
                hitWho.funcHandleCheckHit = onAmmoHit;
                hitWho.checkHitRange = faSheBanJin;
                hitWho.userData = index;
                ammoInFlight++;
            }
            else {
                // 检查是否装上指环
                xdSkillBase skill = mRole.getModuleNameInAllSkill("xdSkillbdJinglingningju");
                // Two arrows are spawned only with the named skill present and its quality above
                // 1, each turned 13 degrees to one side of the facing about world up. Otherwise a
                // single straight arrow is fired.
                if (null != skill && 1 < skill.skTpl.quality) {
                    Vector3 forword = endWldPos - startWldPos;
                    float oldMag = forword.magnitude;
                    forword.Normalize();
                    // Rotating the unit direction and rescaling by oldMag keeps the side arrows at
                    // full length; with arrowRange 10, both end 10 units from the start.
                    Vector3 nRight = Quaternion.AngleAxis(13.0f, Vector3.up) * forword;
                    Vector3 nLeft = Quaternion.AngleAxis(-13.0f, Vector3.up) * forword;
                    Vector3 targetVec = startWldPos + nRight * oldMag;
                    xdAmmo hitWho = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, startWldPos, targetVec, shootAmmo.name,
                        null, jianFeiSuDu, firstDmgInfo);
                    hitWho.funcHandleCheckHit = onAmmoHit;
                    hitWho.checkHitRange = faSheBanJin;
                    hitWho.userData = index;
                    ammoInFlight++;
                    targetVec = startWldPos + nLeft * oldMag;
                    hitWho = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, startWldPos, targetVec, shootAmmo.name,
                        null, jianFeiSuDu, firstDmgInfo);
                    hitWho.funcHandleCheckHit = onAmmoHit;
                    hitWho.checkHitRange = faSheBanJin;
                    hitWho.userData = index;
                    ammoInFlight++;
                }
                else {
                    xdAmmo hitWho = xdAmmoMgr.inst.giveMeAmmoHitEnemy(mRole, startWldPos, endWldPos, shootAmmo.name,
                        null, jianFeiSuDu, firstDmgInfo);
                    hitWho.funcHandleCheckHit = onAmmoHit;
                    hitWho.checkHitRange = faSheBanJin;
                    hitWho.userData = index;
                    ammoInFlight++;
                }
            }
        }
    }

    /// <summary>
    /// Returns true in every path. A non-null target is skipped if it is already in this shot's
    /// list or is a real building. Any other target gets effects and is appended even when
    /// goSkillEff returns false, so each role is processed once per shot.
    /// </summary>
    private bool onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic hitWho, xdBaseRoleLogic whoHitMe)
    {
        List<xdBaseRoleLogic> hited = hitedListList[hitAmmo.userData];

        if (hitWho != null) {
            for (int i = 0; i < hited.Count; i++) {
                xdBaseRoleLogic rolelg = hited[i];
                if (rolelg == hitWho) {
                    // 上次打到过
                    return true;
                }
            }

            // Buildings are never recorded, so they are checked again and ignored on every
            // contact.
            if (hitWho.isRealBuild()) {
                return true;
            }

            if (false == shanyaochangqiang) {
                // In plain mode, a successful effect also pushes the target along the projectile's
                // travel direction and plays beiJiZhongFx3 at mount 1.
                bool isgo = goSkillEff(hitWho, null, null);
                if (isgo) {
                    Vector3 vec = hitAmmo.lastPos - hitAmmo.startPos;
                    // When the projectile has barely moved, e.g. a target touching the muzzle, the
                    // caster-to-target direction is used instead, because a near-zero vector gives
                    // no usable direction.
                    if (vec.magnitude < 0.001f) {
                        vec = hitWho.footMan.transform.position - mRole.footMan.transform.position;
                    }
                    roleByPushBackVec(null, hitWho, vec, skillEffectRange[2]);
                    if (beiJiZhongFx3) {
                        hitWho.setHitFx(hitWho, beiJiZhongFx3.name, 1);
                    }
                }
            }
            else {
                // In shanyaochangqiang mode, allies get goSkillEff with beiJiZhongFx3 and everyone
                // else gets goSkillEff2 with beiJiZhongFx4; there is no push-back in this mode.
                if (xdRolePropSpc.enuXdCampState.alliance == mRole.checkTargetRelative(hitWho)) {
                    goSkillEff(hitWho, beiJiZhongFx3, null);
                }
                else {
                    goSkillEff2(hitWho, beiJiZhongFx4, null);
                }
            }

            hited.Add(hitWho);
        }
        else {
            // Each finished projectile clears its own list; the outer list is only reset when all
            // are empty and no projectile is still in flight. With two side arrows, the first to
            // finish also clears the list the other still uses.
            hited.Clear();
            // allsz counts entries across all lists. With two shots where one list still holds a
            // hit role, nothing is reset, so both stored indices stay valid.
            int allsz = 0;
            for (int i = 0; i < hitedListList.Count; i++) {
                List<xdBaseRoleLogic> li = hitedListList[i];
                allsz += li.Count;
            }
            ammoInFlight--;
            if (allsz < 1 && ammoInFlight <= 0) {
                // The counter can be below zero here, since the test is <= 0, so it is set back to
                // 0 along with the clear.
                ammoInFlight = 0;
                hitedListList.Clear();
            }
        }

        return true;
    }

    /// <summary>
    /// Empty: hitedListList and ammoInFlight are not touched here and are left for onAmmoHit to
    /// clear.
    /// </summary>
    override public void cancelSkill()
    {

    }

    /// <summary>
    /// Returns false and does no per-frame work; everything happens in skillShoot and onAmmoHit.
    /// </summary>
    override public bool skillShootUpdate()
    {
        return false;
    }
}
