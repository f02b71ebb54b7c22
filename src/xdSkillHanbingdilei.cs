/*
 * Lays mines around the role: skillShoot asks the grid pathfinder for free cells within a range
 * and spawns a stationary, timed projectile on each. When one goes off, onAmmoHit draws the blast
 * and applies goSkillEff to every qualifying role within a radius of it. skillEffectRange supplies
 * the search range [0], the timer [1], the count [2] + [3] × quality and the blast radius [4].
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// npc技能：在周围随机位置放置地雷，爆炸时对范围内的目标生效
/// </summary>
public class xdSkillHanbingdilei : xdSkillBase
{

    public GameObject shootAmmo;
    public GameObject baofaFx;
    public GameObject dileibaozhaFx;
    public GameObject beiJiZhongFx;
    public float gaoduOffset;

    List<xdGrid> posGridList = new List<xdGrid>(0);

    public override void onCopyData(xdSkillBase cpSkb)
    {
        xdSkillHanbingdilei ld = (xdSkillHanbingdilei)cpSkb;
        this.shootAmmo = ld.shootAmmo;
        this.baofaFx = ld.baofaFx;
        this.dileibaozhaFx = ld.dileibaozhaFx;
        this.beiJiZhongFx = ld.beiJiZhongFx;
        this.gaoduOffset = ld.gaoduOffset;

        this.setIsShootFaceTarget(false);
    }
    public override void startSkill()
    {
    }

    public override void skillShoot()
    {
        if (this.baofaFx)
        {
            mRole.setHitFxNoBind(mRole, this.baofaFx.name);
        }
        float xRange = this.skillEffectRange[0];
        float addz = this.skillEffectRange[1];
        // Example: [2]=2, [3]=1 and quality 2 give 4 mines; the check below can add one more.
        int totalCount = (int)(this.skillEffectRange[2] + this.skillEffectRange[3] * this.skTpl.quality);
        xdSkillBase whSkill = mRole.getModuleNameInAllSkill("xdSkillbdHuihuangguanghuan");
        // Owning the skill with module name xdSkillbdHuihuangguanghuan at a quality above 2 adds
        // one mine.
        if (whSkill != null)
        {
            if (whSkill.skTpl.quality > 2)
            {
                totalCount += 1;
            }
        }

        xdRolePropSpc.xdDamageInfo damageData = new xdRolePropSpc.xdDamageInfo();
        damageData.damage = 0;
        damageData.type2 = damageData.type = xdRolePropSpc.xdDamageTyp.normal;
        damageData.attackType = xdRolePropSpc.xdDamageAttackTyp.physical;

        xdGrid gtem;
        Vector3 endPos;
        // The loop reads totalCount entries from posGridList, so this call must supply at least
        // that many cells.
        xdAIGridPathFind.inst.getNoStaticGrid(this.mRole.footMan.transform.position, xRange, this.posGridList,
            totalCount
            );
        for (int kx = 0; kx < totalCount; kx++)
        {
            gtem = this.posGridList[kx];
            endPos = gtem.wldCenterPos;
            // The height is the ground height at the cell center plus gaoduOffset.
            endPos.y = footManLogic.getFootManBestHigh2(endPos) + this.gaoduOffset;

            // Start and end are the same point and the speed is 0, so the projectile does not
            // travel; it is marked as timed with an age of skillEffectRange[1].
            xdAmmo ammo = xdAmmoMgr.inst.giveMeAmmoHitEnemy(
                mRole, endPos,
                endPos,
                this.shootAmmo.name, null, 0,
                damageData,
                this.onAmmoHit
                );
            ammo.isTimer = true;
            ammo.overTimerAge = this.skillEffectRange[1];
        }
    }
    //探测到炸开用
    private void onAmmoHit(xdAmmo hitAmmo, xdBaseRoleLogic whoHitMe, bool isPlayFx)
    {
        // The blast effect is drawn at the projectile object's position, while the radius test
        // below uses hitAmmo.lastPos.
        if (this.dileibaozhaFx)
        {//爆开处理
            xdMapZoneSpc.xdFx.applyFx(this.dileibaozhaFx.name, null, null, hitAmmo.geroy.transform.position, Vector3.one, Quaternion.identity, true);
        }

        float radus = this.skillEffectRange[4];
        List<xdMapZoneSpc.zoneObjectTyp> allZoneRoles = sceneZoneManager.inst.zoneRBObjList;
        // lgList is shared, so clearing it drops the targets of an earlier blast.
        this.lgList.Clear();
        for (int i = 0; i < allZoneRoles.Count; i++)
        {
            xdMapZoneSpc.zoneObjectTyp zoXod = allZoneRoles[i];
            xdBaseRoleLogic targetRole = (xdBaseRoleLogic)zoXod.ftLg;
            // Skips missing, dead, recycled and real-build roles, and the caster's own zone entry.
            if (!targetRole
                || targetRole.isRoleDead()
                || targetRole.mRecycleFlag
                || targetRole.isRealBuild()
                || zoXod == mRole.selfInZone)
            {
                continue;
            }
            if (xdSkillBase.isInCycle(targetRole, hitAmmo.lastPos, radus)
                && this.goSkillConfirmEffectRelative(targetRole))
            {
                this.lgList.Add(targetRole);
            }
        }
        // mSkillNeighbourCount holds the number of roles caught in the blast and is set before any
        // effect is applied.
        this.mSkillNeighbourCount = this.lgList.Count;
        for (int i = 0; i < this.lgList.Count; i++)
        {
            xdBaseRoleLogic goTarget = this.lgList[i];
            if (goTarget != null)
            {
                this.goSkillEff(goTarget, this.beiJiZhongFx, null);
            }
        }
    }
}
